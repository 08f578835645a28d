/*
 * Holds the two text fields a dialogue panel writes to.
 */
using TMPro;
using UnityEngine;

public class DialogueComponents : PRIBEVAN.ManagedBehaviour
{
    public TextMeshProUGUI Text;
    public TextMeshProUGUI WaitingText;
}
