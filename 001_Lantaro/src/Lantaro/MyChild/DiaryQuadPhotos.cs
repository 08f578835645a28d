/*
 * A diary page with four photo slots, filled by Create and checked after loading by OnPostProcess,
 * which runs the base step first and then validates each name against the Photo item type. The
 * page is shown as soon as the player inventory holds any one of the four photos, and it sorts by
 * Priority alone.
 */
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
    public class DiaryQuadPhotos : DiaryBook
    {
        [JsonProperty]
        public string PhotoItem1 { get; private set; }

        [JsonProperty]
        public string PhotoItem2 { get; private set; }

        [JsonProperty]
        public string PhotoItem3 { get; private set; }

        [JsonProperty]
        public string PhotoItem4 { get; private set; }

        public override int Priority { get { return 2; } }

        public override int CompareTo(PageRule other)
        {
            return Priority.CompareTo(other.Priority);
        }

        public static DiaryQuadPhotos Create(string photoItem1, string photoItem2, string photoItem3, string photoItem4)
        {
            return new DiaryQuadPhotos()
            {
                PhotoItem1 = photoItem1,
                PhotoItem2 = photoItem2,
                PhotoItem3 = photoItem3,
                PhotoItem4 = photoItem4
            };
        }

        protected override void OnPostProcess()
        {
            base.OnPostProcess();
            // Each slot is validated on its own and overwritten with the name the check returns;
            // only Photo items are accepted.
            PhotoItem1 = GetValidatedGameItemName(this, PhotoItem1, new System.Collections.Generic.List<Model.ItemType>(1) { Model.ItemType.Photo });
            PhotoItem2 = GetValidatedGameItemName(this, PhotoItem2, new System.Collections.Generic.List<Model.ItemType>(1) { Model.ItemType.Photo });
            PhotoItem3 = GetValidatedGameItemName(this, PhotoItem3, new System.Collections.Generic.List<Model.ItemType>(1) { Model.ItemType.Photo });
            PhotoItem4 = GetValidatedGameItemName(this, PhotoItem4, new System.Collections.Generic.List<Model.ItemType>(1) { Model.ItemType.Photo });
        }

        public override bool ShouldBeShown()
        {
            // The checks short-circuit left to right, so later photos are looked up only when the
            // earlier ones are absent.
            return HasGameItemInInventory(PhotoItem1, "PlayerInventory") || HasGameItemInInventory(PhotoItem2, "PlayerInventory")
                || HasGameItemInInventory(PhotoItem3, "PlayerInventory") || HasGameItemInInventory(PhotoItem4, "PlayerInventory");
        }
    }
}
