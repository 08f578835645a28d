/*
 * Exposes a TextMeshPro text with its original font asset and style;
 * ILocalisationLanguage.UpdateStyle and UpdateAlignment take this type.
 */
using Model.Localisation;
using TMPro;
using Newtonsoft.Json;
using UnityEngine.UI;

namespace PRIBEVAN.Localisation
{
    public interface ILocalisedUI
    {
        TextMeshProUGUI TextMeshGUI { get; }

        TMP_FontAsset OriginalFontAsset { get; }

        FontStyles OriginalBoldValue { get; }
    }
}
