/*
 * Component exposing one dialogue answer's inspector-assigned TextMeshPro text box.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace PRIBEVAN
{
    public class DialogueAnswer : ManagedBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI _textBox;

        public TextMeshProUGUI TextBox => _textBox;
    }
}
