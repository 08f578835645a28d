using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Asset holding the company and app names. Their joined form prefixes every saved preference
    /// key.
    /// </summary>
    [System.Serializable]
    public class AppSettings : EditableScriptableObject<AppSettings>, IInitialiseWithArgs, IInitialise, IValid
    {
        /// <summary>
        /// Placeholder names. IsValid is false while either one is still in place.
        /// </summary>
        private const string NoCompanyName = "ExampleCompany";
        private const string NoAppName = "MyChild";

        public string CompanyName;
        public string AppName;

        /// <summary>
        /// Static and shared by all instances. It is never reassigned here after the first build,
        /// so later name edits do not change it.
        /// </summary>
        private static string _prefPrefix;

        /// <summary>
        /// Unity calls this when the asset is reset in the inspector, and Initialise calls it too.
        /// </summary>
        private void Reset()
        {
            CompanyName = AppSettings.NoCompanyName;
            AppName = AppSettings.NoAppName;

            Log.Warn("Settings", "You need to set the Company and App name in the 'AppSettings' assets. Or your preferences will be incorrectly saved");
        }

        public bool Initialised { get; set; }

        public void Initialise(params object[] args)
        {
            // This overwrites any stored names with the placeholders, so IsValid is false straight
            // after Initialise.
            Reset();

            Initialised = true;
            OnInitialise();
        }

        public bool IsValid()
        {
            return CompanyName != NoCompanyName && AppName != NoAppName;
        }

        public override void OnInitialise()
        {
        }

        /// <summary>
        /// The preference prefix used when saving and retrieving player prefs
        /// <example>
        /// AppSettings.GetPlayerPref<int>("HasPlayed");
        /// AppSettings.SetPlayerPref<string>("LastLevel", "Level1");
        /// </example>
        /// </summary>
        public static string PrefPrefix
        {
            get
            {
                // Built on first read. The result always contains the dot, so it is never empty
                // and never rebuilt.
                if (string.IsNullOrEmpty(_prefPrefix))
                {
                    AppSettings instance = AppSettings.LoadOrGetCached();
                    Log.ErrorIf("Settings", string.IsNullOrEmpty(instance.AppName), "App name is not set! If this is not a new App, contact a developer");
                    Log.ErrorIf("Settings", string.IsNullOrEmpty(instance.CompanyName), "Company name is not set! If this is not a new App, contact a developer");

                    // The cache is dropped and reloaded only when both names are null. A single
                    // null name still yields a prefix.
                    if (instance.AppName == null)
                    {
                        if (instance.CompanyName == null)
                        {
                            Log.Warn(Log.LogVerbosity.INFO, "Settings", "Scriptable object only contained default values and was not initialised correctly. Nulled?");
                            AppSettings.ClearCache();
                            instance = AppSettings.LoadOrGetCached();
                        }
                    }
                    // With the placeholders this gives "ExampleCompany.MyChild".
                    System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(instance.CompanyName);
                    _ = stringBuilder.Append(".");
                    _ = stringBuilder.Append(instance.AppName);
                    _prefPrefix = stringBuilder.ToString();
                }

                return _prefPrefix;
            }
        }

        /// <summary>
        /// Gets the full pref name wiith appended company and appname
        /// </summary>
        /// <returns>The full pref name.</returns>
        /// <param name="pref">Pref.</param>
        public static string GetFullPrefName(string pref)
        {
            // With prefix "ExampleCompany.MyChild", pref "HasPlayed" becomes
            // "ExampleCompany.MyChild.HasPlayed".
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(PrefPrefix);
            _ = stringBuilder.Append(".");
            _ = stringBuilder.Append(pref);
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Gets the player pref and casts to the specified type.
        /// <example>
        /// var hasPlayed = AppSettings.GetPlayerPref<int>("HasPlayed");
        /// </example>
        /// </summary>
        /// <returns>The player pref.</returns>
        /// <param name="pref">Pref.</param>
        public static TPref GetPlayerPref<TPref>(string pref, TPref defaultValue = default(TPref))
            where TPref : System.IConvertible
        {

            // guard
            if (string.IsNullOrEmpty(pref))
            {
                // An empty name returns default(TPref), not defaultValue, and storage is not read.
                Log.Error("AppSettings", "Preference name was null");
                return default(TPref);
            }

            // append prefix
            pref = GetFullPrefName(pref);

            // Each type maps to one storage call. A bool is kept as the int 1 or 0, and a double
            // is kept as a float.
            if (typeof(TPref) == typeof(string))
            {
                var result = GetPlayerStringPref(pref, (string)System.Convert.ChangeType(defaultValue, typeof(TPref)));
                return (TPref)System.Convert.ChangeType(result, typeof(TPref));
            }
            else if (typeof(TPref) == typeof(bool))
            {

                var result = GetPlayerBoolPref(pref, (bool)System.Convert.ChangeType(defaultValue, typeof(TPref)));
                return (TPref)System.Convert.ChangeType(result, typeof(TPref));
            }
            else if (typeof(TPref) == typeof(int))
            {
                var result = GetPlayerIntPref(pref, (int)System.Convert.ChangeType(defaultValue, typeof(TPref)));
                return (TPref)System.Convert.ChangeType(result, typeof(TPref));
            }
            else if (typeof(TPref) == typeof(float))
            {

                var result = GetPlayerFloatPref(pref, (float)System.Convert.ChangeType(defaultValue, typeof(TPref)));
                return (TPref)System.Convert.ChangeType(result, typeof(TPref));
            }
            else if (typeof(TPref) == typeof(double))
            {
                // The double is narrowed to float both ways, so 0.1 comes back as about
                // 0.100000001490116.
                var result = GetPlayerFloatPref(pref, (float)(double)System.Convert.ChangeType(defaultValue, typeof(TPref)));
                return (TPref)System.Convert.ChangeType(result, typeof(TPref));
            }
            else
            {
                // Unsupported types return default(TPref) without reading storage.
                Log.Error("AppSettings", "Could not type-cast pref '" + pref + "' type was: '" + typeof(TPref) + "'. Supported types are string, int and bool");
                return default(TPref);
            }
        }

        /// <summary>
        /// Sets the player pref.
        /// <example>
        /// AppSettings.SetPlayerPref<int>("HasPlayed", 1);
        /// </example>
        /// </summary>
        /// <param name="pref">Pref.</param>
        /// <param name="value">Value.</param>
        public static void SetPlayerPref<TPref>(string pref, TPref value) where TPref : System.IConvertible
        {
            // guard
            if (string.IsNullOrEmpty(pref))
            {
                Log.Error("AppSettings", "Preference name was null");
            }

            // append prefix
            pref = GetFullPrefName(pref);


            // Every value is saved as a string. A bool becomes "1" or "0", and int and float use
            // ToString, which follows the current culture.
            if (typeof(TPref) == typeof(string))
            {
                SetPlayerStringPref(pref, (string)System.Convert.ChangeType(value, typeof(TPref)));
            }
            else if (typeof(TPref) == typeof(bool))
            {
                SetPlayerBoolPref(pref, (bool)System.Convert.ChangeType(value, typeof(TPref)));
            }
            else if (typeof(TPref) == typeof(int))
            {
                SetPlayerIntPref(pref, (int)System.Convert.ChangeType(value, typeof(TPref)));
            }
            else if (typeof(TPref) == typeof(float))
            {
                SetPlayerFloatPref(pref, (float)System.Convert.ChangeType(value, typeof(TPref)));
            }
            else if (typeof(TPref) == typeof(double))
            {

                SetPlayerFloatPref(pref, (float)(double)System.Convert.ChangeType(value, typeof(TPref)));
            }
            else
            {
                SetPlayerFloatPref(pref, (int)System.Convert.ChangeType(value, typeof(TPref)));
                Log.Error("AppSettings", "Could not type-cast pref '" + pref + "' type was: '" + typeof(TPref) + "'. Supported types are string, int and bool");
            }
        }

        /// <summary>
        /// Check if a player setting/pref has been saved
        /// </summary>
        public static bool HasPlayerKey(string pref)
        {
            // guard
            if (string.IsNullOrEmpty(pref))
            {
                Log.Error("AppSettings", "Preference name was null");
            }

            // append prefix
            pref = GetFullPrefName(pref);

            // Looks up the fully prefixed key in the in-memory dictionary. Callers pass the bare
            // name, or the prefix is added twice.
            return DataSave_GARLEDEX.dataDic.ContainsKey(pref);
        }

        /// <summary>
        /// Gets the player string pref.
        /// </summary>
        /// <returns>The player string pref.</returns>
        /// <param name="pref">Preferenece name.</param>
        /// <param name="defaultValue">Default value.</param>
        static string GetPlayerStringPref(string pref, string defaultValue)
        {
            return DataSave_GARLEDEX.GetData_String(pref, defaultValue);
        }

        /// <summary>
        /// Gets the player bool pref.
        /// </summary>
        /// <returns>The player bool pref.</returns>
        /// <param name="pref">Preferenece name.</param>
        /// <param name="defaultValue">Default value.</param>
        static bool GetPlayerBoolPref(string pref, bool defaultValue)
        {
            // Any stored number other than 1 reads as false.
            return DataSave_GARLEDEX.GetData_Int(pref, defaultValue ? 1 : 0) == 1;
        }

        /// <summary>
        /// Gets the player int pref.
        /// </summary>
        /// <returns>The player int pref.</returns>
        /// <param name="pref">Preferenece name.</param>
        /// <param name="defaultValue">Default value.</param>
        static int GetPlayerIntPref(string pref, int defaultValue)
        {
            return DataSave_GARLEDEX.GetData_Int(pref, defaultValue);
        }

        /// <summary>
        /// Gets the player float pref.
        /// </summary>
        /// <returns>The player float pref.</returns>
        /// <param name="pref">Preferenece name.</param>
        /// <param name="defaultValue">Default value.</param>
        static float GetPlayerFloatPref(string pref, float defaultValue)
        {
            return DataSave_GARLEDEX.GetData_Float(pref, defaultValue);
        }

        /// <summary>
        /// Sets the player string pref.
        /// </summary>
        /// <param name="pref">Pref.</param>
        /// <param name="value">Value.</param>
        static void SetPlayerStringPref(string pref, string value)
        {
            DataSave_GARLEDEX.SaveData(pref, value);
        }

        /// <summary>
        /// Sets the player bool pref.
        /// </summary>
        /// <param name="pref">Pref.</param>
        /// <param name="value">Value.</param>
        static void SetPlayerBoolPref(string pref, bool value)
        {
            // Written as "1" or "0" to match the comparison with 1 in GetPlayerBoolPref.
            DataSave_GARLEDEX.SaveData(pref, (value ? 1 : 0).ToString());
        }

        /// <summary>
        /// Sets the player int pref.
        /// </summary>
        /// <param name="pref">Pref.</param>
        /// <param name="value">Value.</param>
        static void SetPlayerIntPref(string pref, int value)
        {
            DataSave_GARLEDEX.SaveData(pref, value.ToString());
        }

        /// <summary>
        /// Sets the player float pref.
        /// </summary>
        /// <param name="pref">Pref.</param>
        /// <param name="value">Value.</param>
        static void SetPlayerFloatPref(string pref, float value)
        {
            DataSave_GARLEDEX.SaveData(pref, value.ToString());
        }

    }
}
