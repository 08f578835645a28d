/*
 * Base for components that restyle a Graphic of type T plus optional Shadow and Outline effects.
 * At start it subscribes to StyleManager, which also calls OnStyleChanged once right away, and on
 * destroy it unsubscribes.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace PRIBEVAN.Style
{
    public abstract class StyledGraphic<T> : ManagedBehaviour, IStyled
        where T : Graphic
    {
        [SerializeField]
        private T graphic;

        [SerializeField]
        private Shadow shadow;

        [SerializeField]
        private Outline outline;

        public T Graphic
        {
            get { return graphic; }
            set { graphic = value; }
        }

        public Shadow Shadow
        {
            get { return shadow; }
            set { shadow = value; }
        }

        public Outline Outline
        {
            get { return outline; }
            set { outline = value; }
        }

        public abstract void OnStyleChanged();

        [UsedImplicitly]
        protected override void OnReset()
        {
            Graphic = GetComponent<T>();
            Outline = GetComponent<Outline>();
            var shadow = GetComponent<Shadow>();
            // Outline derives from Shadow, so GetComponent<Shadow> may return the outline; this
            // comparison keeps one component from filling both slots.
            Shadow = shadow != Outline ? shadow : null;
        }

        [UsedImplicitly]
        protected override void OnStart()
        {
            StyleManager.AddOnStyleChangedEvent(this);
        }

        void OnDestroy()
        {
            StyleManager.StyleChanged.RemoveListener(OnStyleChanged);
        }
    }
}
