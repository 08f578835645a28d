/*
 * Chooses between OnHasAutosave and OnDontHaveAutosave based on SaveManifest.HasSave for the
 * "AutoSave" entry of type Auto, either by polling or on demand through IRun.
 */
using PRIBEVAN.Commands;
using Partner;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace Lantaro.MyChild
{


    /// <summary>
    /// Invokes an event depending on whether an autosave exists.
    /// While AutoExecute is set it checks every frame and invokes again when the result changes.
    /// </summary>
    public class HasAutoSaveEvent : MonoBehaviour, IRun
    {
        [FormerlySerializedAs("OnHasChapter")]
        public UnityEvent OnHasAutosave;
        [FormerlySerializedAs("OnDontHaveChapter")]
        public UnityEvent OnDontHaveAutosave;
        
        /// <summary>
        /// Last answer seen by Start or Update; Run neither reads nor writes it. If AutoExecute is
        /// off at Start and turned on later, this stays false, so Update fires only once a save
        /// appears.
        /// </summary>
        bool _previousResult;

        public bool AutoExecute = true;

        void Start()
        {
            if(!AutoExecute)
                return;

            _previousResult = SaveManifest.HasSave("AutoSave", SaveEntryType.Auto);
            InvokeEvent(_previousResult);
        }

        private void InvokeEvent(bool hasChapter)
        {
            if (hasChapter)
            {
                OnHasAutosave.Invoke();
            }
            else
            {
                OnDontHaveAutosave.Invoke();
            }
        }

        void Update()
        {
            if (!AutoExecute)
                return;
          
            var hasChapter = SaveManifest.HasSave("AutoSave", SaveEntryType.Auto);
            if (hasChapter == _previousResult)
                return;

            // The event fires before the new answer is stored.
            InvokeEvent(hasChapter);
            _previousResult = hasChapter;
        }

        /// <summary>
        /// Ignores AutoExecute and always fires one of the two events, even when the answer has not
        /// changed.
        /// </summary>
        public void Run()
        {
            var hasChapter = SaveManifest.HasSave("AutoSave", SaveEntryType.Auto);
            InvokeEvent(hasChapter);
        }
    }
}
