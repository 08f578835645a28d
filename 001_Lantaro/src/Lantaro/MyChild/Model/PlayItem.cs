/*
 * Play item that adds a Comfort value, set by FillValues and carried over by DeepCopyValues when
 * cloned. There is no null normalisation, since its only member is a float.
 */
using PRIBEVAN;
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
	public class PlayItem : GameItem
	{
		public sealed override ItemType ItemType => ItemType.Play;

		[JsonProperty]
		public float Comfort { get; internal set; }

		public static void FillValues(ref PlayItem item, float comfort)
		{
			item.Comfort = comfort;
		}

		protected override void DeepCopyValues(GameItem copyValuesFrom)
		{
			base.DeepCopyValues(copyValuesFrom);
			PlayItem playItem = copyValuesFrom as PlayItem;
			this.Comfort = playItem.Comfort;
		}
	}
}
