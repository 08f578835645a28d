/*
 * Animates a loading label by adding three dots and revealing them one per second, then hiding
 * them again, in an endless loop. The coroutine starts in OnStart only when a text component is
 * assigned, and OnDisabling stops it. The panel registers itself with Game when it is registered.
 */
using System.Collections;
using TMPro;
using UnityEngine;

namespace PRIBEVAN
{
    public class LoadingPanel : AbstractPanel
    {
        [SerializeField]
        TextMeshProUGUI _textUI;

        /// <summary>
        /// Seconds between each step of the dot animation.
        /// </summary>
        public const float LoadingTextIncrementalSpeed = 1f;

        Coroutine _loadingCoroutine;

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (_textUI != null)
            {
                _loadingCoroutine = StartCoroutine(LoadingScreenMovement());
            }
        }

        private IEnumerator LoadingScreenMovement()
        {
            string text = _textUI.text; 
            // The original length marks where the dots begin: for "Loading" it is 7, so the
            // visible count cycles 8, 9, 10 and then back to 7.
            int maxVisibleCharacters = _textUI.text.Length;
            int currentVisibleCharacters = maxVisibleCharacters;

            // The dots are added to the text only once; after this only maxVisibleCharacters
            // changes.
            _textUI.text = _textUI.text + "...";
            while (true)
            {
                currentVisibleCharacters++;
                _textUI.maxVisibleCharacters = currentVisibleCharacters;
                yield return new WaitForSeconds(LoadingTextIncrementalSpeed);

                currentVisibleCharacters++;
                _textUI.maxVisibleCharacters = currentVisibleCharacters;
                yield return new WaitForSeconds(LoadingTextIncrementalSpeed);

                currentVisibleCharacters++;
                _textUI.maxVisibleCharacters = currentVisibleCharacters;
                yield return new WaitForSeconds(LoadingTextIncrementalSpeed);

                // Going back to the original length hides all three dots for one step before the
                // cycle repeats.
                currentVisibleCharacters = maxVisibleCharacters;
                _textUI.maxVisibleCharacters = currentVisibleCharacters;
                yield return new WaitForSeconds(LoadingTextIncrementalSpeed);
            }
        }

        protected override void OnDisabling()
        {
            base.OnDisabling();
            // The handle is cleared after stopping, so a second disable does nothing.
            if (_loadingCoroutine != null)
            {
                StopCoroutine(_loadingCoroutine);
                _loadingCoroutine = null;
            }
        }
    }
}
