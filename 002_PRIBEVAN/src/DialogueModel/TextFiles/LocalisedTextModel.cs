using System.Collections.Generic;

namespace DialogueModel.TextFiles
{
    /// <summary>
    /// The translatable texts of one rule entry, and the file they are exported to.
    /// </summary>
    public class LocalisedTextModel
    {
        public string Filename { get; set; }
        public List<LocaliseableText> Localisations { get; set; }
    }
}
