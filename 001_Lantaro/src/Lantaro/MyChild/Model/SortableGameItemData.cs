namespace Lantaro.MyChild.Model
{
	/// <summary>
	/// When a sortable item was acquired, as kept in the save: the day and its number within that
	/// day.
	/// </summary>
	public class SortableGameItemData
	{
		public int DayAcquired;
		public int AcquiredNumberInDay;

		public SortableGameItemData(int dayAcquired, int acquiredNumberInDay)
		{
			DayAcquired = dayAcquired;
			AcquiredNumberInDay = acquiredNumberInDay;
		}
	}
}
