/*
 * Defines the drawing kind of item, adding an alternate resource and two coloured image variants
 * to the base item data. Both getters return the alternate variant when the Live2D manager reports
 * the child is not Klaus and that alternate is non-empty; otherwise they fall back to the default.
 * FillValues sets the drawing-specific members, DeepCopyValues extends the base copy used by
 * GameItem.Clone, and OnInitialise replaces null image names with empty strings.
 */
using PRIBEVAN;
using Newtonsoft.Json;
using Partner;

namespace Lantaro.MyChild.Model
{
	public class DrawingItem : GameItem, ISortableItem
	{
		public sealed override ItemType ItemType => ItemType.Drawing;

		[JsonProperty]
		protected string AlternateResource { get; private set; }

		[JsonProperty]
		protected string ColorImage { get; private set; }

		[JsonProperty]
		protected string AlternateColorImage { get; private set; }

		[JsonProperty]
		public bool isColored { get; set; }

		public int DayAcquired { get; set; }
		public int AcquiredNumberInDay { get; set; }

		public DrawingItem()
		{
		}

		public override string GetResource()
		{
			// Example: for a child other than Klaus with an empty AlternateResource, the base
			// Resource is returned.
			if (!Singleton<Live2DManager>.Instance.ChildIsKlaus() && !string.IsNullOrEmpty(this.AlternateResource))
			{
				return this.AlternateResource;
			}
			return this.Resource;
		}

		public string GetColorImageResource()
		{
			if (!Singleton<Live2DManager>.Instance.ChildIsKlaus() && !string.IsNullOrEmpty(this.AlternateColorImage))
			{
				return this.AlternateColorImage;
			}
			return this.ColorImage;
		}

		/// <summary>
		/// Only the drawing members are set here; base members such as Name and Resource are set
		/// through GameItem.FillValues.
		/// </summary>
		public static void FillValues(ref DrawingItem item, string alternateResource, string colorImage, string alternateColorImage, int dayAcquired, int acquiredNumberInDay)
		{
			item.AlternateResource = alternateResource;
			item.ColorImage = colorImage;
			item.AlternateColorImage = alternateColorImage;
			item.DayAcquired = dayAcquired;
			item.AcquiredNumberInDay = acquiredNumberInDay;
		}

		protected override void DeepCopyValues(GameItem copyValuesFrom)
		{
			base.DeepCopyValues(copyValuesFrom);
			// Runs after the base copy and expects the source to be a DrawingItem, since its
			// members are read directly.
			DrawingItem drawingItem = copyValuesFrom as DrawingItem;
			this.AlternateResource = drawingItem.AlternateResource;
			this.ColorImage = drawingItem.ColorImage;
			this.AlternateColorImage = drawingItem.AlternateColorImage;
			this.isColored = drawingItem.isColored;
			this.DayAcquired = drawingItem.DayAcquired;
			this.AcquiredNumberInDay = drawingItem.AcquiredNumberInDay;
		}

		protected override void OnInitialise()
		{
			base.OnInitialise();
			// Normalising to empty means GetColorImageResource returns an empty string rather than
			// null when no image is configured.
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
