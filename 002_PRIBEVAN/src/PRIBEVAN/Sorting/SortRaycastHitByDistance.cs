/*
 * Orders raycast hits by ascending distance, nearest first, when sorting hit arrays.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PRIBEVAN.Sorting
{
    public class SortRaycastHitByDistance : IComparer<RaycastHit>
    {
        public int Compare(RaycastHit hit, RaycastHit other)
        {
            return hit.distance.CompareTo(other.distance);
        }
    }
}
