/*
 * Two comparers that order objects by how far they sit from the world origin, nearest first, using
 * squared magnitudes so that no square root is taken.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PRIBEVAN.Sorting
{
    /// <summary>
    /// Compares by each position's squared distance from the origin. Differences under float.Epsilon count
    /// as equal.
    /// </summary>
    public class SortTransformByDistance : IComparer<Transform>
    {
        public int Compare(Transform transform, Transform other)
        {
            var distance = transform.position.sqrMagnitude - other.position.sqrMagnitude;
            
            if (Mathf.Abs(distance) < float.Epsilon)
                return 0;

            return distance < 0 ? -1 : distance > 0 ? 1 : 0;
        }
    }
    
    /// <summary>
    /// Same rule as SortTransformByDistance, read through each object's transform, so positions are
    /// not measured relative to each other.
    /// </summary>
    public class SortGameObjectByDistance : IComparer<GameObject>
    {
        public int Compare(GameObject gameObject, GameObject other)
        {
            var distance = gameObject.transform.position.sqrMagnitude - other.transform.position.sqrMagnitude;
            
            if (Mathf.Abs(distance) < float.Epsilon)
                return 0;

            return distance < 0 ? -1 : distance > 0 ? 1 : 0;
        }
    }
}
