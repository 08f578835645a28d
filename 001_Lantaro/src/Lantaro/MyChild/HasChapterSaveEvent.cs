/*
 * Mirrors whether a save exists for the chosen chapter into two UnityEvents. Start fires the event
 * that matches the current state. Update then polls SaveManifest every frame and fires again only
 * when the answer flips.
 */
using PRIBEVAN;
using Partner;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
    public class HasChapterSaveEvent : ManagedBehaviour
    {
        [SerializeField, Chapter]
        private string ChapterName;

        public UnityEvent OnHasChapter;
        public UnityEvent OnDontHaveChapter;

        bool _previousResult;


        private void Start()
        {
            _previousResult = SaveManifest.HasSave(ChapterName, SaveEntryType.Chapter);

            InvokeEvent(_previousResult);
        }

        private void InvokeEvent(bool hasChapter)
        {
            if (hasChapter)
                OnHasChapter.Invoke();
            else
                OnDontHaveChapter.Invoke();
        }

        private void Update()
        {
            bool currentResult = SaveManifest.HasSave(ChapterName, SaveEntryType.Chapter);
            // For example, no save at Start fires OnDontHaveChapter. Once a save appears,
            // OnHasChapter fires once, and nothing more fires until the save goes away.
            if (currentResult == _previousResult)
                return;

            InvokeEvent(currentResult);
            _previousResult = currentResult;
        }
    }
}
