/*
 * Base for history pages that carry a category and an unlock flag. Unlock marks the page and sets
 * the global diary flags, then, unless the unlock is silent, queues the journal note macro and
 * plays the entry sound. UnlockFromSave restores only the flag, and FillOutDiaryFields sets both
 * protected fields from outside the class.
 */
using DialogueModel.TextFiles;
using PRIBEVAN;
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
    public abstract class HistoricalBook : PageRule
    {
        protected HistoricalBook(){ }

        public int Category { get; protected set; }

        [JsonProperty]
        public bool IsUnlocked { get; protected set; }

        public void Unlock(bool silentUnlock = false)
        {
            IsUnlocked = true;
            AbstractGameProperties<GlobalProperties>.Set("Game/HasUnlockedDiary", true);
            AbstractGameProperties<GlobalProperties>.Set("Game/HasUnreadDiary", true);
            if (silentUnlock)
                return;

            ActivityService.Instance.FoundAndRunMacro("queue Note JournalNote");
            Audio.AudioManager.Controller.PlayAudioEvent("SFX/GUI_Journal_Entry", true);
        }

        public void UnlockFromSave()
        {
            IsUnlocked = true;
        }

        public static void FillOutDiaryFields(int category, bool isUnlocked, ref HistoricalBook historicalBook)
        {
            historicalBook.Category = category;
            historicalBook.IsUnlocked = isUnlocked;
        }
    }
}
