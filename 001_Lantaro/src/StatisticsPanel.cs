/*
 * Panel that shows three stat percentages with localised labels and keeps the last values in
 * properties. It can also clear them or hide the choice objects in its grid.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using TMPro;

/// <summary>
/// This panel shows the percentage values of the child's different statistics.
/// </summary>
public class StatisticsPanel : AbstractPanel
{
    [SerializeField]
    TextMeshProUGUI _greenStat;
    [SerializeField]
    TextMeshProUGUI _redStat;
    /// <summary>
    /// FormerlySerializedAs keeps data saved under the old "_blueStat" name in this field.
    /// </summary>
    [FormerlySerializedAs("_blueStat")] [SerializeField]
    TextMeshProUGUI _yellowStat;
    
    [SerializeField]
    Button _button;
    [SerializeField]
    Transform _gridObject;
 
    public Button Button => _button;
    public Transform GridObject => _gridObject;
    public float SupportiveValue { get; private set; }
    public float ProtectiveValue { get; private set; }
    public float InformativeValue { get; private set; }
    /// <summary>
    /// Stores green as supportive, red as protective and yellow as informative. Each text is
    /// written as the Truncate result, "%", a line break, then the localised optimistic, assertive
    /// or open label.
    /// </summary>
    public void UpdateStats(float greenStat, float redStat, float yellowStat)
    {
        SupportiveValue = greenStat;
        ProtectiveValue = redStat;
        InformativeValue = yellowStat;

        _greenStat.text =  MathExtensions.Truncate(greenStat) + "%\n" + LocalisationService.GetText("Menu_ChapterMenu_OptimisticStat");
        _redStat.text = MathExtensions.Truncate(redStat) + "%\n" + LocalisationService.GetText("Menu_ChapterMenu_AssertiveStat");
        _yellowStat.text = MathExtensions.Truncate(yellowStat) + "%\n" + LocalisationService.GetText("Menu_ChapterMenu_OpenStat");
    }

    /// <summary>
    /// Zeroes the stored values and blanks all three texts.
    /// </summary>
    public void ClearStats()
    {
        SupportiveValue = 0;
        ProtectiveValue = 0;
        InformativeValue = 0;
        _greenStat.text = string.Empty;
        _redStat.text = string.Empty;
        _yellowStat.text = string.Empty;
    }
    /// <summary>
    /// Passing true includes inactive objects, so every UserChoice under the grid is deactivated,
    /// whether or not it is already active.
    /// </summary>
    public void DisableChildren()
    {
        UserChoice[] allUserChoices = GridObject.GetComponentsInChildren<UserChoice>(true);

        for (int i = allUserChoices.Length - 1; i >= 0; i--)
        {
            GameObject go = allUserChoices[i].gameObject;
            go.SetActive(false);
        }
    }
}
