/*
 * A diary page holding two drawing items, built by Create from raw item names. After loading,
 * OnPostProcess checks each name against the Drawing and FindableDrawing item types. The page is
 * shown once the player inventory holds either drawing, and it sorts by Priority alone.
 */
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
    public class DiaryDualDrawings : DiaryBook
    {
        [JsonProperty]
        public string DrawingItem1 { get; private set; }

        [JsonProperty]
        public string DrawingItem2 { get; private set; }

        public override int Priority { get { return 2; } }

        public override int CompareTo(PageRule other)
        {
            return Priority.CompareTo(other.Priority);
        }

        public static DiaryDualDrawings Create(string drawingItem1, string drawingItem2)
        {
            return new DiaryDualDrawings()
            {
                DrawingItem1 = drawingItem1,
                DrawingItem2 = drawingItem2
            };
        }

        protected override void OnPostProcess()
        {
            base.OnPostProcess();
            // Both slots accept the same two item types, and each stored name is replaced by the
            // name the check returns.
            DrawingItem1 = GetValidatedGameItemName(this, DrawingItem1, new System.Collections.Generic.List<Model.ItemType>(1) { Model.ItemType.Drawing, Model.ItemType.FindableDrawing});
            DrawingItem2 = GetValidatedGameItemName(this, DrawingItem2, new System.Collections.Generic.List<Model.ItemType>(1) { Model.ItemType.Drawing, Model.ItemType.FindableDrawing});
        }

        public override bool ShouldBeShown()
        {
            return HasGameItemInInventory(DrawingItem1, "PlayerInventory") || HasGameItemInInventory(DrawingItem2, "PlayerInventory");
        }
    }
}
