using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Loads settings assets by type.
    /// </summary>
    public static class ScriptableObjectFactory
    {
        /// <summary>
        /// The asset named after the type from Resources, or a new instance when there is none.
        /// </summary>
        public static T Load<T>() where T : ScriptableObject
        {
            T asset = Resources.Load<T>(typeof(T).Name);
            if (asset == null)
            {
                asset = ScriptableObject.CreateInstance<T>();
            }
            return asset;
        }
    }
}
