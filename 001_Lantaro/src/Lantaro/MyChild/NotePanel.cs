/*
 * Shows note notifications as a modal panel paired with an icon on a NoteIconButton. On appear,
 * the note rule is looked up through a cached rules dictionary, the default "Cog" icon is hidden
 * and the rule's named icon is swapped in, optionally after a glow pulse that also slides the
 * panel into place. Disappear reverses this and restores the default icon. NotePanelNotification
 * supplies the panel's text and image and holds the panel for a fixed time before it reports
 * completion. Icons, the button and the glow are found through the Game registry by type or name.
 */
using PRIBEVAN;
using PRIBEVAN.Notifications;
using PRIBEVAN.Storage;
using System;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace Lantaro.MyChild
{
    public class NotePanel : AbstractModalPanel
    {
        [SerializeField]
        Image _contextualImage;
        [SerializeField]
        GameObject _contextualImageObject;
        [SerializeField]
        TextMeshProUGUI _contextualText;
        [SerializeField]
        GameObject _contextualTextObject;

        protected override void OnRegister()
        {
            base.OnRegister();

            Game.Register(this);
            Game.RegisterByName(this);
        }



        protected override bool CanProcess()
        {
            return base.CanProcess();
        }

        /// <summary>
        /// The rule dictionary is only logged when missing or empty, not guarded, so a missing
        /// cache throws on the next lookup. A missing content rule is left to the notification's
        /// ShowNotification, which reports it and completes.
        /// </summary>
        protected override void Appear(ModalNotification notification)
        {
            base.Appear(notification);


            //Trying to import from game rules
            var requestedDictionaryRule = GameRules<FrameworkRules>.Get<INotificationConfig>(notification.NotificationTypeRuleName);
            // The runtime type of the configured notification rule selects which cached collection
            // is loaded from the game's rules.
            var dictionaryType = requestedDictionaryRule.GetType();

            var loadedCollection = GameRules<MyChildRules>.LoadCached(dictionaryType);

            // A collection of another type gives null here rather than throwing.
            var dictionary = loadedCollection as StorageDictionary<NoteNotification>;

            Log.ErrorIf(LogCategories.Notes, dictionary.IsNullOrEmpty(),
             "Couldn't cast to "
             + dictionaryType.Name
             + " cache "
             + (loadedCollection != null ? "exists" : "was null"));


            NoteNotification notificationRule;
            // An unknown content rule name ends Appear quietly, after the base appearance but with
            // no icon change.
            if (!dictionary.TryGetValue(notification.ContentRuleName, out notificationRule)) return;


            NoteIcon noteIcon = Game.Find<NoteIcon>("Cog");
            NoteIconButton noteIconButton = Game.Find<NoteIconButton>();

            NoteNotification newNotificationRule = notificationRule as NoteNotification;
            Log.ErrorIf(LogCategories.Note, newNotificationRule == null,
                "Couldn't cast " + notification.ContentRuleName + " from " + notificationRule.GetType().Name + " to " + typeof(NoteNotification).Name, this);



            // The default icon is hidden through its CanvasGroup alpha, not deactivated; Disappear
            // sets the alpha back to 1.
            noteIcon.canvasGroup.alpha = 0;
            string iconName = newNotificationRule.Icon;

            NoteIcon noteIconWanted = Game.Find<NoteIcon>(iconName);
            if (noteIconWanted != null)
            {


                NoteIconGlow iconGlow = Game.Find<NoteIconGlow>();

                //still no animation
                if (iconGlow == null)
                {
                    noteIconButton.SetIconButtonResponse(noteIconWanted);
                    noteIconWanted.gameObject.SetActive(true);
                }
                else
                {

                    iconGlow.PulseGlow(() =>
                    {

                        noteIconButton.SetIconButtonResponse(noteIconWanted);
                        noteIconWanted.gameObject.SetActive(true);

                        // Tweens the panel's local position to the fixed point (0.5, -105, 0) over
                        // one second. Disappear later moves it up by 70 from wherever it then is,
                        // so the two moves are not exact opposites.
                        DOTween.To(() => transform.localPosition,
                                   x => transform.localPosition = x,
                                   new Vector3(0.5f, -105, 0),
                                   1f);
                        Debug.Log("提示框位置   : " + transform.localPosition);
                    });

                }



            }
            else
            {
                // Lists every registered NoteIcon name to help match the rule's Icon value.
                Log.Error("Could not find icon: " + iconName + " in entry '" + newNotificationRule + ". 'Names are: " + string.Join(", ", NamedUtils.GetNames(Game.FindAll<NoteIcon>())), this);
            }


        }



        protected override void Disappear(ModalNotification notification)
        {
            base.Disappear(notification);

            //Trying to import from game rules
            var requestedDictionaryRule = GameRules<FrameworkRules>.Get<INotificationConfig>(notification.NotificationTypeRuleName);
            var dictionaryType = requestedDictionaryRule.GetType();

            var loadedCollection = GameRules<MyChildRules>.LoadCached(dictionaryType);

            var dictionary = loadedCollection as StorageDictionary<NoteNotification>;

            Log.ErrorIf(LogCategories.Notes, dictionary.IsNullOrEmpty(),
             "Couldn't cast to "
             + dictionaryType.Name
             + " cache "
             + (loadedCollection != null ? "exists" : "was null"));


            NoteNotification notificationRule;
            if (!dictionary.TryGetValue(notification.ContentRuleName, out notificationRule)) return;


            NoteIcon noteIcon = Game.Find<NoteIcon>("Cog");
            NoteIconButton noteIconButton = Game.Find<NoteIconButton>();

            NoteNotification newNotificationRule = notificationRule as NoteNotification;
            Log.ErrorIf(LogCategories.Note, newNotificationRule == null,
                "Couldn't cast " + notification.ContentRuleName + " from " + notificationRule.GetType().Name + " to " + typeof(NoteNotification).Name, this);

            string iconName = newNotificationRule.Icon;

            // Restores the default icon that Appear hid, and points the button back at its default
            // icon before the rule's icon is hidden.
            noteIcon.canvasGroup.alpha = 1;

            noteIconButton.SetIconButtonResponse(noteIconButton.DefaultNotIcon);
            NoteIcon noteIconWanted = Game.Find<NoteIcon>(iconName);
            if (noteIconWanted != null)
            {


                NoteIconGlow iconGlow = Game.Find<NoteIconGlow>();

                //still no animation
                if (iconGlow == null)
                {

                    noteIconWanted.gameObject.SetActive(false);
                }
                else
                {
                    // Here the slide starts at once, alongside the glow, and the icon is hidden
                    // only in the glow's callback; in Appear the slide waits for the callback. For
                    // example, starting from (0.5, -105, 0), the target is (0.5, -35, 0).
                    DOTween.To(() => transform.localPosition,
                               x => transform.localPosition = x,
                               new Vector3(transform.localPosition.x, transform.localPosition.y + 70, 0),
                               1f);
                    iconGlow.PulseGlow(() =>
                    {
                        noteIconWanted.gameObject.SetActive(false);
                    });

                }

            }
            else
            {
                Log.Error("Could not find icon: " + iconName + " Names are: " + string.Join(", ", NamedUtils.GetNames(Game.FindAll<NoteIcon>())), this);
            }

        }

        protected override void OnDisabled()
        {
            base.OnDisabled();

            // Cleans up whichever note was shown: the button returns to its default icon, and each
            // NoteIcon it holds that is still active is switched off.
            NoteIconButton noteIconButton = Game.Find<NoteIconButton>();

            if (noteIconButton.CurrentNoteIcon != noteIconButton.DefaultNotIcon)
            {
                noteIconButton.SetIconButtonResponse(noteIconButton.DefaultNotIcon);
            }

            foreach (NoteIcon icon in noteIconButton.NoteIcons)
            {
                if (icon.gameObject.activeInHierarchy)
                {
                    icon.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// A null image or empty text leaves the previous value in place rather than clearing it.
        /// </summary>
        public void Set(Image image, string localisedText)
        {
            if (image != null) 
            {
                _contextualImage = image;
            }

            if(!string.IsNullOrEmpty(localisedText))
            {
                _contextualText.text = localisedText;
            }

        }
    }

    public abstract class NotePanelNotification : AbstractNotification<NotePanel>
    {
        /// <summary>
        /// Seconds that ShowNotification waits before reporting completion, unless WaitTime is
        /// overridden.
        /// </summary>
        public const float DefaultUpperPanelWaitTime = 3;

        /// <summary>
        /// Subclasses implement this to fetch the rule for a name; null means there is no such
        /// rule.
        /// </summary>
        protected abstract NotePanelNotification GetRule(string ruleName);

        [JsonProperty]
        public string Icon { get; protected set; }

        [JsonProperty("Text")]
        public string Text { get; protected set; }

        [JsonIgnore]
        protected virtual float WaitTime { get { return DefaultUpperPanelWaitTime; } }

        public override System.Collections.IEnumerator ShowNotification(NotePanel panel, string ruleName, Action<INotificationConfig> onComplete, CancellationToken cancellationToken)
        {
            NotePanelNotification notification = GetRule(ruleName);

            // A missing rule still calls onComplete after cancelling the token, so completion is
            // reported even on failure.
            if (notification == null)
            {
                Log.Error(LogCategories.Notification, "Notification rule " + ruleName + " can't be found. Exiting show notification early");
                cancellationToken.Cancel();
                onComplete.Invoke(this);
                yield break;
            }

            // The localisation key is built from the rule name and the Text field, and the
            // dialogue service resolves the rule's raw text against it.
            string locKey = GameRules<MyChildRules>.GetLocalisationRuleKey<NoteNotification>(ruleName, "Text");
            string text = Singleton<DialogueService>.Instance.GetGameData(notification.Text, locKey);
            Image image = Resources.Load<Image>(notification.Icon);

            panel.Set(image, text);

            //Wait no matter what
            yield return new WaitForSeconds(WaitTime);

            onComplete.Invoke(this);

        }
    }
}
