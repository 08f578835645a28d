/*
 * Language rules that remove only the bold flag from a localised element's TextMeshPro font style,
 * with the other flags kept, and leave alignment untouched.
 */
using TMPro;

namespace PRIBEVAN.Localisation
{
    public class JapaneseLocalisationLanguage : LocalisationLanguage
    {
        public JapaneseLocalisationLanguage()
        {
            
        }

        public override void UpdateStyle(ILocalisedUI ui)
        {
            if ((ui.TextMeshGUI.fontStyle & FontStyles.Bold) == FontStyles.Bold)
            {
                ui.TextMeshGUI.fontStyle &= ~FontStyles.Bold;
            }
        }

        public override void UpdateAlignment(ILocalisedUI ui)
        {
            
        }
    }
}
