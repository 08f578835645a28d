using System;
using System.Collections;
using PRIBEVAN;
using PRIBEVAN.Notifications;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// Modal panel that shows mail notifications and holds each one open until it is closed by
    /// hand. `WaitForNewMail` queues a `MailNotification` and yields until the panel has been
    /// disabled and no notification is active. The `Complete` override only stores the shown
    /// notification, and `CloseMail` or `CloseMailInstant` passes it on to the base completion. The
    /// instant close keeps the object active but stops it blocking raycasts, and processing waits
    /// until the game reports ready.
    /// </summary>
    public class MailModalPanel : AbstractModalPanel
    {
        [FormerlySerializedAs("_ruleName")] [SerializeField] private TextMeshProUGUI _contentTitle;
        [SerializeField] private UnityEngine.UI.Image _contextualImage;
        [SerializeField] private GameObject _contextualImageObject;
        [SerializeField] private TextMeshProUGUI _contextualText;
        [SerializeField] private GameObject _contextualTextObject;
        
        [NonSerialized]
        [JsonIgnore]
        public const string DefaultMailResourceFolder = "Art/UI/Mail/";

        public TextMeshProUGUI ContentTitle => _contentTitle;
        public UnityEngine.UI.Image ContextualImage => _contextualImage;
        public GameObject ContextualImageObject => _contextualImageObject;
        public TextMeshProUGUI ContextualText => _contextualText;
        public GameObject ContextualTextObject => _contextualTextObject;

        bool IsReadingMail = false;
        
        private INotificationConfig _openMail;

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
            Game.RegisterByName(this);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            _name = GameObjectName;
        }

        public IEnumerator WaitForNewMail(string typeName, string content)
        {
            // Cleared by `OnDisabled`, which ends the wait loop below once no notification is
            // active.
            IsReadingMail = true;
            QueueNotification<MailNotification>(content);
            while(IsReadingMail || HasActivateNotification)
            {
                yield return null;
            }
        }

        /// <summary>
        /// Stores the notification instead of completing it, so the mail stays open until
        /// `CloseMail` or `CloseMailInstant` runs.
        /// </summary>
        protected override void Complete(INotificationConfig notification)
        {
            _openMail = notification;
        }
        
        public void CloseMail()
        {
            // Clears the stored mail in either case, so a second call does nothing.
            if (_openMail != null) base.Complete(_openMail);
            _openMail = null;
        }

        public void CloseMailInstant()
        {
            // The instant close acts only when a mail is open: it hides without a fade, then
            // completes.
            if (_openMail != null)
            {
                DisableInstant();
                base.Complete(_openMail);
                _openMail = null;
            }
        }

        protected override void DisableInstantInternal(bool invokeChange = true)
        {
            base.DisableInstantInternal(invokeChange);
            // After the base disable the object is reactivated and only stops catching raycasts.
            gameObject.SetActive(true);
            CanvasGroup.blocksRaycasts = false;
        }

        protected override void OnDisabled()
        {
            base.OnDisabled();
            IsReadingMail = false;
        }

        protected override bool CanProcess()
        {
            return Game.IsReady();
        }
    }
}
