using PRIBEVAN;
using PRIBEVAN.GameTime;
using PRIBEVAN.Storage;
using Model;
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
	/// <summary>
	/// Sets what ends an effect: a duration, the day ending, or the chapter ending.
	/// </summary>
	public enum EndsAfter
	{
		Duration,
		Day,
		Chapter
	}

	/// <summary>
	/// An item that can be replaced by a broken version of itself.
	/// </summary>
	public interface IBreakableItem
	{
		/// <summary>
		/// Returns name of prefab will item when broken
		/// </summary>
		string BreaksInto { get;}

		/// <summary>
		/// Called to perform actual breaking
		/// </summary>
		void Break();
	}

	/// <summary>
	/// Skips from one day to another; IsValid must pass before it runs.
	/// </summary>
	[DataModel]
	public interface IDaySkipper : IStorage, INamed, IProcess
	{
		/// <summary>
		/// Called to determine if this IDaySkipper is allowed to run given current game context
		/// </summary>
		bool IsValid();

		[JsonProperty]
		int DaySkipFrom{ get;}

		[JsonProperty]
		int DaySkipTo{ get;}
	}

	public interface IEquippableItem
	{
		void Equip();

		bool IsEquipped();

		void Unequip();
	}

	/// <summary>
	/// Orders items by the day they were acquired and their number within that day.
	/// </summary>
	public interface ISortableItem
	{
		int DayAcquired { get; set; }

		int AcquiredNumberInDay { get; set; }
	}
}
