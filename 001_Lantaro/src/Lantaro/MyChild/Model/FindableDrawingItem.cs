/*
 * Defines a drawing that can be found, with a coloured close-up image, an alternate close-up and
 * dialogue to run when found. GetUpCloseImageResource picks the alternate when the Live2D manager
 * reports the child is not Klaus and the alternate is non-empty, otherwise the default.
 * FillValues, DeepCopyValues and OnInitialise follow the same pattern as the other item types.
 */
using PRIBEVAN;
using Newtonsoft.Json;
using Partner;

namespace Lantaro.MyChild.Model
{
	public class FindableDrawingItem : GameItem, ISortableItem
	{
		public sealed override ItemType ItemType => ItemType.FindableDrawing;

		[JsonProperty]
		protected string ColorImage { get; private set; }

		[JsonProperty]
		protected string AlternateColorImage { get; private set; }

		[JsonProperty]
		public string DialogueOnFound { get; private set; }

		public int DayAcquired { get; set; }
		public int AcquiredNumberInDay { get; set; }

		public FindableDrawingItem()
		{
		}

		public string GetUpCloseImageResource()
		{
			// Example: with Klaus as the child, ColorImage is returned even when an alternate is
			// set.
			if (!Singleton<Live2DManager>.Instance.ChildIsKlaus() && !string.IsNullOrEmpty(this.AlternateColorImage))
			{
				return this.AlternateColorImage;
			}
			return this.ColorImage;
		}

		/// <summary>
		/// Sets only the findable-drawing members; base members come from GameItem.FillValues.
		/// </summary>
		public static void FillValues(ref FindableDrawingItem item, string colorImage, string alternateColorImage, string dialogueOnFound, int dayAcquired, int acquiredNumberInDay)
		{
			item.ColorImage = colorImage;
			item.AlternateColorImage = alternateColorImage;
			item.DialogueOnFound = dialogueOnFound;
			item.DayAcquired = dayAcquired;
			item.AcquiredNumberInDay = acquiredNumberInDay;
		}

		protected override void DeepCopyValues(GameItem copyValuesFrom)
		{
			base.DeepCopyValues(copyValuesFrom);
			// Runs after the base copy; the source is read directly as a FindableDrawingItem.
			FindableDrawingItem findableDrawingItem = copyValuesFrom as FindableDrawingItem;
			this.ColorImage = findableDrawingItem.ColorImage;
			this.AlternateColorImage = findableDrawingItem.AlternateColorImage;
			this.DialogueOnFound = findableDrawingItem.DialogueOnFound;
			this.DayAcquired = findableDrawingItem.DayAcquired;
			this.AcquiredNumberInDay = findableDrawingItem.AcquiredNumberInDay;
		}

		protected override void OnInitialise()
		{
			base.OnInitialise();
			// Empty instead of null keeps the close-up getter from returning null. DialogueOnFound
			// is not normalised.
			if (this.ColorImage == null)
			{
				this.ColorImage = string.Empty;
			}
			if (this.AlternateColorImage == null)
			{
				this.AlternateColorImage = string.Empty;
			}
		}
	}
}
