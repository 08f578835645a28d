/*
 * A diary page built around one drawing item. Unlike the other diary pages, two of these sort by
 * when the player got each drawing: CompareTo looks both drawings up in PlayerInventory and orders
 * them by the day acquired, then by the order within that day. A missing rule, a missing inventory
 * entry or a non-sortable item is logged, and sorting then falls back to Priority. The page is
 * shown only while the inventory holds its drawing.
 */
using PRIBEVAN;
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
    public class DiaryMonoDrawing : DiaryBook
    {
        [JsonProperty]
        public string DrawingItem { get; private set; }

        public override int Priority { get { return 2; } }

        public override int CompareTo(PageRule other)
        {
            // Against any other page type only Priority counts, so against another diary page at 2
            // the result is 0.
            var otherMonoDrawing = other as DiaryMonoDrawing;
            if (otherMonoDrawing == null)
                return Priority.CompareTo(other.Priority);

            // Each fallback below compares Priority, so two mono pages that cannot be sorted
            // compare as equal (2 against 2).
            if (!GameRules<MyChildRules>.Contains<Model.GameItem>(DrawingItem) || !GameRules<MyChildRules>.Contains<Model.GameItem>(otherMonoDrawing.DrawingItem))
            {
                Log.Error($"Unable to sort DiaryMonoDrawing with invalid drawing items. This: {Name}, {DrawingItem}. Other: {otherMonoDrawing.Name}, {otherMonoDrawing.DrawingItem}");
                return Priority.CompareTo(other.Priority);
            }
            var inventory = GameRules<MyChildRules>.Get<Model.GameInventory>("PlayerInventory", false);
            if (!inventory.HaveItem(DrawingItem) || !inventory.HaveItem(otherMonoDrawing.DrawingItem))
            {
                Log.Error($"Unable to sort DiaryMonoDrawing since player inventory doesn't have both items. This: {Name}, {DrawingItem}. Other: {otherMonoDrawing.Name}, {otherMonoDrawing.DrawingItem}");
                return Priority.CompareTo(other.Priority);
            }

            var drawing = inventory.GetItem(DrawingItem);
            var otherDrawing = inventory.GetItem(otherMonoDrawing.DrawingItem);

            var sortableItem = drawing as Model.ISortableItem;
            var otherSortableItem = otherDrawing as Model.ISortableItem;

            if (sortableItem == null || otherSortableItem == null)
            {
                Log.Error($"Unable to sort DiaryMonoDrawing with non-sortable items. This: {Name}, {DrawingItem}. Other: {otherMonoDrawing.Name}, {otherMonoDrawing.DrawingItem}");
                return Priority.CompareTo(other.Priority);
            }

            // Example: day 3, second item against day 3, first item gives a day result of 0, so
            // the in-day numbers 2 and 1 decide and this page sorts after the other; day 2 against
            // day 5 returns a negative value at once.
            var anotherDay = sortableItem.DayAcquired.CompareTo(otherSortableItem.DayAcquired);
            if (anotherDay != 0)
                return anotherDay;
            return sortableItem.AcquiredNumberInDay.CompareTo(otherSortableItem.AcquiredNumberInDay);
        }

        public static DiaryMonoDrawing Create(string drawingItem)
        {
            return new DiaryMonoDrawing()
            {
                DrawingItem = drawingItem
            };
        }

        protected override void OnPostProcess()
        {
            base.OnPostProcess();
            DrawingItem = GetValidatedGameItemName(this, DrawingItem, new System.Collections.Generic.List<Model.ItemType>(1) { Model.ItemType.Drawing, Model.ItemType.FindableDrawing });
        }

        public override bool ShouldBeShown()
        {
            return HasGameItemInInventory(DrawingItem, "PlayerInventory");
        }
    }
}
