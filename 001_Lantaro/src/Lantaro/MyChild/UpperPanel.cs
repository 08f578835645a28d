/*
 * Shows tutorial-style notifications in a top panel with an icon, an optional second image, a
 * header and body text. Set stores each raw string with its localisation key and resolves them
 * through the dialogue service. A listener on the localisation service re-resolves them whenever
 * the language changes. UpperPanelNotification loads a rule's assets and hands them to the panel.
 * It then waits in unscaled time, watching its cancellation token, before reporting completion.
 */
using PRIBEVAN;
using PRIBEVAN.Notifications;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

using TMPro;

namespace Lantaro.MyChild
{
    public class UpperPanel : NotificationPanel
    {
        [SerializeField]
        Image _contextualImage;
        [SerializeField]
        Image _contextualImage2;
        [SerializeField]
        GameObject _contextualImageObject;
        [SerializeField]
        TextMeshProUGUI _contextualText;
        [SerializeField]
        TextMeshProUGUI _contextualHeader;

        string _rawHeader;
        string _headerLocKey;

        string _rawText;
        string _textLocKey;

        protected override void OnRegister()
        {
            base.OnRegister();

            Game.Register(this);
            Game.RegisterByName(this);
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Removing before adding keeps a single registration even if OnStart runs again;
            // OnDestroy removes it for good.
            LocalisationService.Instance.OnLanguageUpdated.RemoveListener(LanguageUpdated);
            LocalisationService.Instance.OnLanguageUpdated.AddListener(LanguageUpdated);
        }

        void OnDestroy()
        {
            LocalisationService.Instance.OnLanguageUpdated.RemoveListener(LanguageUpdated);
        }

        protected override bool CanProcess()
        {
            return base.CanProcess();
        }

        public void Set(Sprite image, Sprite image2, string rawHeader, string headerLocKey, string rawText, string textLocKey)
        {
            // A null icon keeps the previous main image.
            if (image != null)
            {
                _contextualImage.sprite = image;
            }

            // The raw strings and keys are kept so LanguageUpdated can resolve them again later.
            _rawHeader = rawHeader;
            _headerLocKey = headerLocKey;

            _rawText = rawText;
            _textLocKey = textLocKey;

            UpdateText();

            // The second image is always replaced, and a null one disables its Image so nothing is
            // drawn in its place.
            _contextualImage2.sprite = image2;
            _contextualImage2.enabled = image2 != null;
        }

        void LanguageUpdated()
        {
            // Refreshes only when all four values are set, so a panel that was never filled, or
            // that lacks a header, is left untouched.
            if (string.IsNullOrEmpty(_rawText) || string.IsNullOrEmpty(_textLocKey)) return;
            if (string.IsNullOrEmpty(_rawHeader) || string.IsNullOrEmpty(_headerLocKey)) return;

            UpdateText();
        }

        public void UpdateText()
        {

            _contextualText.text = DialogueService.Instance.GetGameData(_rawText, _textLocKey);
            _contextualHeader.text = DialogueService.Instance.GetGameData(_rawHeader, _headerLocKey);

        }
    }

    /// <summary>
    /// The base class used to derrive all kinds of UpperPanel notifications.
    /// </summary>
    public abstract class UpperPanelNotification : AbstractNotification<UpperPanel>
    {
        public const float DefaultUpperPanelWaitTime = 3;

        /// <summary>
        /// Subclasses return the rule for a name; null makes ShowNotification log, cancel and
        /// complete early.
        /// </summary>
        protected abstract UpperPanelNotification GetRule(string ruleName);

        /// <summary>
        /// Gets the image rule path that you are displaying
        /// </summary>
        /// <value>The icon.</value>
        [JsonProperty]
        public string Icon { get; protected set; }

        [JsonProperty("Text")]
        public string Text { get; protected set; }

        [JsonProperty]
        public string Header { get; protected set; }

        [JsonProperty]
        public string[] Images { get; protected set; }

        /// <summary>
        /// If providing a time in the notification, this is the time to wait
        /// </summary>
        /// <value>The wait time.</value>
        [JsonIgnore]
        protected virtual float WaitTime { get { return DefaultUpperPanelWaitTime; } }

        /// <summary>
        /// Display the notification. If providing a custom wait time, override
        /// WaitTime
        /// </summary>
        /// <returns>The notification.</returns>
        /// <param name="panel">Panel.</param>
        /// <param name="ruleName">Rule name.</param>
        /// <param name="onComplete">On complete.</param>
        public override IEnumerator ShowNotification(UpperPanel panel, string ruleName, Action<INotificationConfig> onComplete, CancellationToken token)
        {
            // A cancellation requested before showing ends at once without calling onComplete,
            // unlike the missing-rule path below.
            if (token.IsRequestingCancellation)
            {
                token.Cancel();
                yield break;
            }

            UpperPanelNotification notification = GetRule(ruleName);

            if (notification == null)
            {
                Log.Error(LogCategories.Notification, "Notification rule " + ruleName + " can't be found. Exiting show notification early");
                token.Cancel();
                onComplete.Invoke(this);
                yield break;
            }

            //The main show method with wait time

            Sprite image = Resources.Load<Sprite>(notification.Icon);

            // Keys are always built against TutorialNotification, whichever subclass this rule is.
            string headerLocKey = GameRules<MyChildRules>.GetLocalisationRuleKey<TutorialNotification>(ruleName, "Header");
            string textLocKey = GameRules<MyChildRules>.GetLocalisationRuleKey<TutorialNotification>(ruleName, "Text");


            TutorialNotification tutorialNotification = notification as TutorialNotification;

            if (tutorialNotification != null)
            {
                Sprite image2 = null;
                // Only the first entry of Images is used as the second image; an empty or absent
                // list leaves it null.
                if (tutorialNotification.Images != null && tutorialNotification.Images.Length > 0)
                {
                    image2 = Resources.Load<Sprite>(tutorialNotification.Images[0]);
                }

                panel.Set(image, image2, notification.Header, headerLocKey, notification.Text, textLocKey);
            }
            else
            {
                panel.Set(image, null, notification.Header, headerLocKey, notification.Text, textLocKey);
            }

            // realtimeSinceStartup ignores Time.timeScale, so the wait continues even while
            // timeScale is zero. The token is checked every frame: with a WaitTime of 3 and a
            // start at 10.0 s, frames run until 13.0 s unless cancelled.
            float startTime = Time.realtimeSinceStartup;
            if (!panel.IgnoringWaitTime)
            {
                while (Time.realtimeSinceStartup < startTime + WaitTime)
                {
                    if (token.IsRequestingCancellation)
                    {
                        token.Cancel();
                        yield break;
                    }

                    yield return null;
                }
            }
            else
            {
                // With IgnoringWaitTime set, this loop has no time limit. Only a cancellation ends
                // it, and that path returns before onComplete.
                while (true)
                {
                    if (token.IsRequestingCancellation)
                    {
                        token.Cancel();
                        yield break;
                    }

                    yield return null;
                }
            }
            // Reached only when the timed wait runs out without cancellation.
            onComplete.Invoke(this);

        }
    }
}
