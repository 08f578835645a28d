// Stand-in for ControlToolkit.ArrangeItemsControl (third-party UI control toolkit): lays out one slot per item; here it keeps the items.
using System.Collections;
using UnityEngine;

namespace ControlToolkit
{
    public class ArrangeItemsControl : MonoBehaviour
    {
        public IList Items { get; set; }
    }
}
