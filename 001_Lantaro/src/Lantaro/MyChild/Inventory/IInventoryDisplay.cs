/*
 * Interface for stepping an inventory display forward or backward and for resetting its index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild.Inventory
{
    public interface IInventoryDisplay
    {
        void Next();
        void Previous();
        void ResetIndex();
    }
}
