using System;

namespace PRIBEVAN
{
    /// <summary>
    /// Replaces a game-data keyword in dialogue text, e.g. "%Name", with a value. It can also map
    /// a keyword and its chosen value to a localisation key, and answer named parameters about a
    /// keyword (such as its "LocContext").
    /// </summary>
    public class DataReplacer
    {
        public Func<string, string> Replacer { get; private set; }
        public Func<string, string, string> ReplacerT2 { get; private set; }

        private Func<string, string, string> _parameterGetter;

        public DataReplacer(Func<string, string> replacer, Func<string, string, string> replacerT2 = null)
        {
            Replacer = replacer;
            ReplacerT2 = replacerT2;
        }

        public void AddParameterGetter(Func<string, string, string> parameterGetter)
        {
            _parameterGetter = parameterGetter;
        }

        public string GetParameter(string key, string parameterName)
        {
            if (_parameterGetter == null)
            {
                Log.Error("Dialogue", "No parameter getter for '" + parameterName + "' of key '" + key + "'");
                return string.Empty;
            }
            return _parameterGetter(key, parameterName);
        }
    }
}
