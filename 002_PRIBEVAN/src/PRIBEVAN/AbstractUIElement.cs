/*
 * UI component base offering empty virtual hooks for finished transitions and for becoming enabled
 * or disabled.
 */
namespace PRIBEVAN
{
    public abstract class AbstractUIElement : ManagedBehaviour
    {
        public virtual void OnEnabledCompleted() { }
        public virtual void OnDisabledCompleted() { }

        protected virtual void OnEnabled() { }

        protected virtual void OnDisabled() { }
    }
}
