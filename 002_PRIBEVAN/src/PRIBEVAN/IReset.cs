/*
 * A single Reset call with no arguments.
 */
using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    public interface IReset
    {
        void Reset();
    }
}
