using System.Linq;
using Lantaro.MyChild;
using PRIBEVAN;
using UnityEngine;

namespace LantaroHost
{
    /// <summary>
    /// The child's touch areas on its portrait (a click on "ChildHead" or "ChildBody" is a tap there), and
    /// what the dialogue shows on screen, printed as the host's log.
    /// </summary>
    public sealed partial class Scenes
    {
        /// <summary>Main: the hit areas of the portrait; BoyToucher needs the portrait's canvas group two levels up.</summary>
        static void BuildChildTouchAreas(GameObject root)
        {
            var areas = Child(root.transform.Find("Live2DRepositioner").gameObject, "TouchAreas");
            Child(areas, "ChildHead").AddComponent<BoyToucher>().bodyPart = Partner.BodyPart.Head;
            Child(areas, "ChildBody").AddComponent<BoyToucher>().bodyPart = Partner.BodyPart.Body;
        }

        /// <summary>
        /// What the screen shows of a dialogue, as the console shows it: each line once it is fully shown
        /// ("[Host] Dialogue: ..."), and the answers that can be clicked ("[Host] Answers: Answer0 = ..., ...").
        /// </summary>
        public sealed class DialogueScreen : MonoBehaviour
        {
            string _line;
            string _answers;

            void LateUpdate()
            {
                var panel = GetComponent<DialogueImplementation>().Panel;
                if (panel == null || panel.Text == null) return;
                var text = panel.Text;
                string line = text.gameObject.activeInHierarchy && text.maxVisibleCharacters >= text.text.Length ? text.text : null;
                if (line != _line && !string.IsNullOrEmpty(line)) Debug.Log("[Host] Dialogue: " + line);
                _line = line;

                string answers = string.Join(", ", panel.DialogueAnswers.GetComponentsInChildren<DialogueAnswer>()
                    .Where(a => a.gameObject.activeInHierarchy).Select(a => a.name + " = " + a.TextBox.text));
                if (answers != _answers && answers.Length > 0) Debug.Log("[Host] Answers: " + answers);
                _answers = answers;
            }
        }
    }
}
