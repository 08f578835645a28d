/*
 * Receives hover enter and hover exit calls along with the UI component involved.
 */
using UnityEngine;

namespace PRIBEVAN
{
    public interface IViewInteraction
    {
        void OnHoverEnter( Component uiComponent );
        void OnHoverExit( Component uiComponent );
    }
}
