/*
 * A scene behaviour that listens for changes to one named global property. When a change passes an
 * optional condition, it calls Run and then raises its PropertyChanged UnityEvent with the
 * property. The condition is built once in OnAwake from the serialised operator and comparison
 * value. Registration happens in OnStart if the service manager has finished its pulse, and
 * otherwise on game load; OnDestroy deregisters the same callback.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace PRIBEVAN
{
    public class PropertyChangedHandler : AbstractHandler
    {
        [MenuMethod("Refresh")]
        [GlobalProperty]
        [FormerlySerializedAs("_propertyName")]
        [SerializeField]
        string _name;

        [SerializeField]
        public Events.PropertyChangedEvent PropertyChanged;

        [SerializeField]
        ConditionalOperator _condition;

        [SerializeField]
        GamePropertyConditionalValue _is;

        GamePropertyCondition _conditional;

        protected override void OnAwake()
        {
            base.OnAwake();

            if (_condition != ConditionalOperator.None) 
            {
                // The condition is built only for a real operator; if creation yields null,
                // OnPropertyChanged logs an error instead of firing.
                _conditional = GamePropertyConditionalValue.CreateConditional(_name, _condition, _is);        
            }

            if (PropertyChanged == null)
            {
                PropertyChanged = new Events.PropertyChangedEvent();
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            if (string.IsNullOrEmpty(_name)) 
            {
                return;
            }

            if (ServiceManager.Instance.FinishedPulse)
            {
                RegisterProperty();
                // Fires once straight away with the current value, so listeners receive the
                // starting state without waiting for a change.
                OnPropertyChanged(AbstractGameProperties<GlobalProperties>.Instance[_name]);     
            }
        }

        void RegisterProperty()
        {
            AbstractGameProperties<GlobalProperties>.Register(_name, OnPropertyChanged);        
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();
            RegisterProperty();
        }

        void OnDestroy()
        {
            if (!string.IsNullOrEmpty(_name))
            {
                AbstractGameProperties<GlobalProperties>.Deregister(_name, OnPropertyChanged);
            }
        }

        protected virtual void OnPropertyChanged(GameProperty property)
        {
            // No Condition so just Invoke event - this catches cases where there is no optional Value set
            if (_condition == ConditionalOperator.None)
            {
                // Run is called before any PropertyChanged listeners are invoked, in this branch
                // and in the conditional one.
                Run();
                PropertyChanged.Invoke(property);
            }
            else if (_conditional != null)
            {
                if (property.Evaluate(_conditional)) 
                {   
                    Run();
                    PropertyChanged.Invoke(property);
                }          
            }
            else 
            {
                Log.Error("Property", "Tried to assess changed property '" + property.Name + "' but the condition was null. Was there an error in creating it?", gameObject);        
            }
        }
    }
}
