using System.Collections.Generic;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Keeps recycled GameObjects deactivated instead of destroying them.
    /// </summary>
    public static class GameObjectPool
    {
        private static readonly List<GameObject> _pooled = new List<GameObject>();

        /// <summary>
        /// Deactivates the object and keeps it in the pool.
        /// </summary>
        public static void Recycle(GameObject gameObject)
        {
            if (gameObject == null)
            {
                return;
            }

            gameObject.SetActive(false);
            if (!_pooled.Contains(gameObject))
            {
                _pooled.Add(gameObject);
            }
        }
    }
}
