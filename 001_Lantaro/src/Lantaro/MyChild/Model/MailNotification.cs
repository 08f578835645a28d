using System.Collections;
using System.Collections.Generic;
using DialogueModel.TextFiles;
using PRIBEVAN;
using PRIBEVAN.Notifications;
using Model;
using UnityEngine;
using Newtonsoft.Json;
using LocaliseableText = DialogueModel.TextFiles.LocaliseableText;

namespace Lantaro.MyChild.Model
{
    [DataModel(0)]
    public class MailNotification : AbstractNotification<MailModalPanel>,ILocaliseable
    {
        [JsonProperty]
        public string Title { get; private set; }
        [JsonProperty]
        public string Text { get; private set; }
        [JsonProperty]
        public string Image { get; private set; }
        [JsonProperty]
        public string MailPanelName { get; private set; }
        [JsonProperty]
        public List<string> Macros { get; private set; }
        
        private MailModalPanel _panel = default;
        
        public override IEnumerator ShowNotification(MailModalPanel panel, string mailName,
            System.Action<INotificationConfig> onComplete, CancellationToken token)
        {
            _panel = panel;
            // Every displayed value comes from this looked-up rule.
            var rule = GameRules<MyChildRules>.Get<MailNotification>(mailName, true);
            var titleLocID = GameRules<MyChildRules>.GetLocalisationRuleKey<MailNotification>(mailName, "Title");
            
            panel.ContentTitle.text = Singleton<DialogueService>.Instance.GetGameData(rule.Title, titleLocID);
            var textLocID = GameRules<MyChildRules>.GetLocalisationRuleKey<MailNotification>(mailName, "Text");
            panel.ContextualText.text = Singleton<DialogueService>.Instance.GetGameData(rule.Text, textLocID);
            
            // With no image path the panel's current sprite is left untouched, and the path is
            // passed to `Resources.Load` as it is.
            if (!string.IsNullOrEmpty(rule.Image))
            {
                //Load Image
                panel.ContextualImage.sprite = Resources.Load<Sprite>(rule.Image);
            }

            if (rule.Macros != null)
            {
                Singleton<ActivityService>.Instance.FoundAndRunMacros(rule.Macros);
            }
            

            // Completion is reported before the player has read anything. `MailModalPanel` stores
            // it until the mail is closed.
            onComplete(this);
            yield break;
        }
        
        /// <summary>
        /// A missing image always means `Text`, even if title and text are empty too. An image with
        /// both texts empty means `Image`, and an image with any text means `ImageAndText`.
        /// </summary>
        public MailType GetMailType()
        {
            if (string.IsNullOrEmpty(Image))
            {
                return MailType.Text;
            }
            if (string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(Text))
            {
                return MailType.Image;
            }

            return MailType.ImageAndText;
        }

        public static MailNotification Create(string name, string panel, string mailPanelName, string title, string text, string image, List<string> macros)
        {
            var mailData = new MailNotification();
            mailData.Name = name;
            mailData.Title = title;
            mailData.Panel = panel;
            mailData.MailPanelName = mailPanelName;
            mailData.Text = text;
            mailData.Image = image;
            mailData.Macros = macros;
            return mailData;
        }

        public List<LocaliseableText> GetTextsForLocalising()
        {
            // Only `Title` and `Text` are offered for localisation, keyed by this mail's name.
            return new List<LocaliseableText>() {LocaliseableText.Create(nameof(Title), this.Name, Title, 35), LocaliseableText.Create(nameof(Text),this.Name,  Text, 201)};
        }
    }
}
