/*
 * Steps a dropdown's selection forward or back and wraps at the ends. With three options, next
 * from 2 goes to 0, and previous from 0 goes to 2.
 */
using UnityEngine.UI;
using UnityEngine;

public class NextPreviousDropdown : MonoBehaviour
{
    public Dropdown dropdown;

    public void NextDropdownOption()
    {
        if (dropdown.value + 1 == dropdown.options.Count)
            dropdown.value = 0;
        else
            dropdown.value++;
    }

    public void PreviousDropdownOption()
    {
        if (dropdown.value == 0)
            dropdown.value = dropdown.options.Count - 1;
        else
            dropdown.value--;
    }
}
