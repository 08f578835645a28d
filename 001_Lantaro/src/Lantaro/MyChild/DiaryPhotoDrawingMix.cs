/*
 * A diary page with two photos and one drawing. OnPostProcess validates the photo names against
 * the Photo type and the drawing against FindableDrawing or Drawing. The page appears once the
 * player inventory holds any one of the three items, and it sorts by Priority only.
 */
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
    public class DiaryPhotoDrawingMix : DiaryBook
    {
        [JsonProperty]
        public string PhotoItem1 { get; private set; }

        [JsonProperty]
        public string PhotoItem2 { get; private set; }

        [JsonProperty]
        public string DrawingItem1 { get; private set; }

        public override int Priority { get { return 2; } }

        public override int CompareTo(PageRule other)
        {
            // Every diary page type here has Priority 2, so two of them compare as equal.
            return Priority.CompareTo(other.Priority);
        }

        public static DiaryPhotoDrawingMix Create(string photoItem1, string photoItem2, string drawingItem1)
        {
            return new DiaryPhotoDrawingMix()
            {
                PhotoItem1 = photoItem1,
                PhotoItem2 = photoItem2,
                DrawingItem1 = drawingItem1
            };
        }

        protected override void OnPostProcess()
        {
            base.OnPostProcess();
            PhotoItem1 = GetValidatedGameItemName(this, PhotoItem1, new System.Collections.Generic.List<Model.ItemType>(1) { Model.ItemType.Photo });
            PhotoItem2 = GetValidatedGameItemName(this, PhotoItem2, new System.Collections.Generic.List<Model.ItemType>(1) { Model.ItemType.Photo });
            DrawingItem1 = GetValidatedGameItemName(this, DrawingItem1, new System.Collections.Generic.List<Model.ItemType>(2) { Model.ItemType.FindableDrawing, Model.ItemType.Drawing });
        }

        public override bool ShouldBeShown()
        {
            // One item is enough; the page does not wait for all three.
            return HasGameItemInInventory(PhotoItem1, "PlayerInventory") || HasGameItemInInventory(PhotoItem2, "PlayerInventory")
                || HasGameItemInInventory(DrawingItem1, "PlayerInventory");
        }
    }
}
