/*
 * Gives each asset type T one cached instance, loaded through ScriptableObjectFactory on the first
 * LoadOrGetCached call and initialised then. ClearCache makes the next call load again.
 */
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// A settings asset with one shared instance, loaded through ScriptableObjectFactory and
    /// initialised on first load.
    /// </summary>
    public class EditableScriptableObject<T> : ScriptableObject where T : EditableScriptableObject<T>
    {
        /// <summary>
        /// The field is static inside a generic class, so each T gets its own cache.
        /// </summary>
        private static T _cached;

        public static T LoadOrGetCached()
        {
            if (_cached != null)
            {
                return _cached;
            }

            _cached = ScriptableObjectFactory.Load<T>();

            var withArgs = _cached as IInitialiseWithArgs;
            var initialise = _cached as IInitialise;
            // An IInitialiseWithArgs asset that is not yet initialised runs its own Initialise()
            // instead of OnInitialise.
            if (withArgs != null && !withArgs.Initialised)
            {
                withArgs.Initialise();
            }
            else if (initialise == null || !initialise.Initialised)
            {
                _cached.OnInitialise();
                if (initialise != null)
                {
                    initialise.Initialised = true;
                }
            }
            return _cached;
        }

        public static void ClearCache()
        {
            // The next LoadOrGetCached loads the asset anew and goes through the initialisation
            // check again.
            _cached = null;
        }

        public virtual void OnInitialise()
        {
        }
    }
}
