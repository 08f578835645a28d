using System.Collections.Generic;

namespace Model.Localisation
{
    /// <summary>
    /// One entry of a language file: the text id (N), its text (V) and the texts that depend on a
    /// runtime context (Vs, each named by its context).
    /// </summary>
    public class LocalisedText : INamed
    {
        public string N { get; set; }

        public string V { get; set; }

        public List<StringKeyPair> Vs { get; set; }

        public bool HasRuntimeVariants()
        {
            return Vs != null && Vs.Count > 0;
        }

        /// <summary>
        /// Called after loading; gives an entry without variants an empty list.
        /// </summary>
        public void Process()
        {
            if (Vs == null)
            {
                Vs = new List<StringKeyPair>();
            }
        }
    }
}
