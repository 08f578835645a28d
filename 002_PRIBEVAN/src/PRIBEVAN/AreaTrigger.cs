using PRIBEVAN.Storage;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// A trigger that can be named that can register itself by name so it 
    /// as any Unity object derived from MonoBehaviour in the Componentised
    /// system.
    /// </summary>
    public class AreaTrigger : TriggerHandler, INamed
    {
        /// <summary>
        /// Component name.
        /// </summary>
        [UniquelyNamed(typeof(AreaTrigger), true, UniquelyNamedType.Scene)]
        [SerializeField]
        private string _name;
        
        /// <summary>
        /// Gets or sets name of this object, used to find
        /// the programmatically in the Game wrapper util.
        /// </summary>
        public virtual string Name
        {
            get => _name;
            set
            {
                // A null or empty value is refused. Setting the current name again also falls
                // through to the error log, even though the value is valid.
                if (!string.IsNullOrEmpty(value) && 
                    value != _name)
                {
                     _name = value;
                     return;
                }
                 
                Log.Error("Trigger", $"Trigger's name of type '{GetType()}' can not be named to null. Otherwise 'Find By Name' will not work", null);
            }
        }

        /// <summary>
        /// Registers this handler when it awakes. Called only if not disabled.
        /// </summary>
        protected override void OnRegister()
        {
            // The base registration runs first. The trigger is then registered by type and again
            // by name, so Name must be set beforehand.
            base.OnRegister();
            Game.Register<AreaTrigger>(this, false);
            Game.RegisterByName<AreaTrigger>(this, false);
        }
        
        private void Initialise()
        {
            // Area triggers always track the objects inside them, and they report their type as
            // "Area".
            _trackingObjects = true;
            TriggerType = "Area";
            
            // An unset name defaults to the GameObject's name, so lookup by name still has a key.
            if (string.IsNullOrEmpty(_name))
            {
                _name = gameObject.name;
            }
        }

        /// <inheritdoc />
        protected override void OnAwake()
        {
            // in the base is the trigger population in 'OnAwake'
            base.OnAwake();
            // This runs after base.OnAwake, so these values overwrite whatever the base set up
            // during awake.
            Initialise();
        }

        /// <inheritdoc />
        protected override void OnReset()
        {
            // This applies the same defaults when the component is reset.
            Initialise();
        }
    }
}
