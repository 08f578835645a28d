using UnityEngine;
using UnityEngine.Events;

namespace PRIBEVAN.Style
{
    /// <summary>
    /// Global broadcast point that lets styled components re-apply their settings after any style
    /// asset changes.
    /// </summary>
    public static class StyleManager
    {
        public const string OnStyleChanged = "OnStyleChanged";

        [Tooltip("This is invoked every time a style is changed.")]
        public static UnityEvent StyleChanged = new UnityEvent();

        /// <summary>
        /// Trigger style changed event
        /// </summary>
        public static void InvokeOnStyleChanged()
        {
            if (StyleChanged != null)
                StyleChanged.Invoke();
        }

        /// <summary>
        /// Add OnStyleChanged event, the interface method OnStyleChanged will automatically be called.
        /// </summary>
        public static void AddOnStyleChangedEvent(IStyled styled)
        {
            // Removing first means repeated registration leaves exactly one listener per
            // component, so each change styles it only once.
            StyleChanged.RemoveListener(styled.OnStyleChanged); //Removing listener to ensure it doesn't get duplicated results
            StyleChanged.AddListener(styled.OnStyleChanged);

            // Applies the current style right away so the component does not wait for the next
            // broadcast.
            styled.OnStyleChanged(); //Call on style changed on add as well.
        }
    }
}
