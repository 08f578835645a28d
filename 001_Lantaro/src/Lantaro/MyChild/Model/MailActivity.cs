/*
 * Startable activity that shows each requested mail in turn and then stops itself. Start needs
 * mail names in param.otherParams; it hides the bottom panel, enables the window blocker and runs
 * DisplayMail on ActivityService. Stop cancels that coroutine and reverses the UI changes.
 */
using PRIBEVAN;
using System.Collections;
using UnityEngine;

namespace Lantaro.MyChild.Model {
    public class MailActivity : StartableActivity {
        Coroutine _coroutine;

        public static void FillValues(MailActivity mailActivity) {

        }

        public override void Start(ActivityService.MandatoryActivity param = null) {
            // With no param or an empty otherParams list, the activity stops at once and no UI
            // changes are made.
            if (param == null || param.otherParams.Count == 0) {
                Log.Error("Activity", "Can't run mail activity with no mails to read");
                ActivityService.Instance.StopActivity(Name);
                return;
            }

            PRIBEVAN.GameEventService.Fire("UIPanel/HideBottomPanel", null);
            PRIBEVAN.GameEventService.Fire("UIPanel/EnableWindowBlocker", null);

            _coroutine = ActivityService.Instance.StartCoroutine(DisplayMail(param));
        }

        IEnumerator DisplayMail(ActivityService.MandatoryActivity mailActivity) {
            foreach (string param in mailActivity.otherParams) {
                // Names that aren't mail rules are skipped; each found mail is waited on in its
                // panel before the next is shown.
                if (GameRules.Contains<MailNotification>(param)) {
                    MailNotification mail = GameRules.Get<MailNotification>(param, false);
                    MailModalPanel mailPanel = Singleton<Game>.Instance.FindByName<MailModalPanel>(mail.MailPanelName);
                    yield return mailPanel.WaitForNewMail(mail.MailPanelName, param);
                }
            }
            yield return null;
            ActivityService.Instance.StopActivity(Name);
        }

        public override void Prepare() {
            base.Prepare();
            GlobalProperties.Set("HasUnreadMail", true);
        }

        public override void Stop() {
            if (_coroutine != null) {
                ActivityService.Instance.StopCoroutine(_coroutine);
            }
            // Clears the flag that Prepare set to true.
            GlobalProperties.Set("HasUnreadMail", false);
            PRIBEVAN.GameEventService.Fire("UIPanel/ShowBottomPanel", null);
            PRIBEVAN.GameEventService.Fire("UIPanel/DisableWindowBlocker", null);
        }
    }
}
