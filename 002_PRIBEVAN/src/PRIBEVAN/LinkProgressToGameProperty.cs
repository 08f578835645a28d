/*
 * Drives an IProgressController from a named global game property. Once the game is loaded, it
 * validates its setup and registers for property updates. On each update it converts the property
 * to a float, optionally inverts it, fires the max or min event near the ends, then offsets,
 * rescales and multiplies it by maxValue before passing it on. If validation fails, it logs an
 * error and disables the component without registering, so no updates are handled.
 */
using UnityEngine;

namespace PRIBEVAN
{
    public class LinkProgressToGameProperty : ManagedBehaviour
    {
        /// <summary>
        /// Must also implement IProgressController; OnGameLoaded checks this and casts it into
        /// _progress.
        /// </summary>
        [SerializeField]
        private ManagedBehaviour _progressComponent;

        private IProgressController _progress;

        [GlobalProperty]
        [MenuMethod("Refresh")]
        [SerializeField]
        private string _propertyName;

        [SerializeField]
        private bool _invertValue;

        [SerializeField]
        private float maxValue = 1.0f;

        private bool _isValid;

        /// <summary>
        /// Amount subtracted from the value before rescaling, as traced in CalculateValue.
        /// </summary>
        [SerializeField]
        float offset;

        public UnityEngine.Events.UnityEvent OnMaxValue;

        public UnityEngine.Events.UnityEvent OnMinValue;

        GameProperty _property;

        void PropertyUpdated(GameProperty property)
        {
            CalculateValue(property);
        }

        protected override void OnGameLoaded()
        {
            if(string.IsNullOrEmpty(_propertyName) || !GlobalProperties.Contains(_propertyName))
            {
                Log.Error("Property", "There was no game property named: '" + _propertyName + "'", gameObject);
                enabled = false;
                return;
            }

            if(_progressComponent == null)
            {
                Log.Error("Utils", "Progress component was not specified", gameObject);
                enabled = false;
                return;
            }

            if(!(_progressComponent is IProgressController))
            {
                Log.Error("Utils", "Specified Progress component did not implement the IProgress interface", gameObject);
                enabled = false;
                return;
            }

            _progress = _progressComponent as IProgressController;

            GlobalProperties.Register(_propertyName, PropertyUpdated);

            // Everything is valid from here
            _isValid = true;
        }

        void CalculateValue(GameProperty property)
        {
            float value = GetValueAsFloat(property);

            if (_invertValue)
                value = 1.0f - value;

            // The end thresholds test the value after inversion but before offset and scaling.
            // They fire on every update that stays near an end, not only when the value first
            // reaches it.
            if (value >= 0.99f)
            {
                if (OnMaxValue != null)
                    OnMaxValue.Invoke();
            }
            else if (value <= 0.01f)
            {
                if (OnMinValue != null)
                    OnMinValue.Invoke();
            }

            // With the arguments in this order, the call yields value - offset when that is
            // positive and 0 otherwise. For example, value 0.75 with offset 0.25 gives 0.5; the
            // rescale by 1 / 0.75 lifts it to about 0.667, and a maxValue of 1 leaves it there.
            value = Mathf.Clamp(0.0f, value - offset, 1.0f);
            value *= (1.0f / (1.0f - offset));
            value *= maxValue;

            _progress.SetProgress(value);
        }

        void Update()
        {
            if (!_isValid)
                return;
        }

        /// <summary>
        /// Integer and boolean properties collapse to 1 when positive or true and to 0 otherwise,
        /// so they act as on/off. Float and double values pass through unscaled, so a double 0.4
        /// gives 0.4. A long outside int range makes Convert.ToInt32 throw OverflowException. Any
        /// other type is logged and read as 0.
        /// </summary>
        float GetValueAsFloat(GameProperty property)
        {
            if (property.Type == typeof(long))
            {
                long l = (long)property.Value;
                int theValue = System.Convert.ToInt32(l);
                if (theValue > 0)
                    return 1.0f;
                else
                    return 0.0f;
            }
            else if (property.Type == typeof(int))
            {
                int theValue = (int)property.Value;
                if (theValue > 0)
                    return 1.0f;
                else
                    return 0.0f;
            }
            else if (property.Type == typeof(double))
            {
                double theValue = (double)property.Value;
                float value = (float)theValue;
                return value;
            }
            else if (property.Type == typeof(float))
            {
                float value = (float)property.Value;
                return value;
            }
            else if (property.Type == typeof(bool))
            {
                bool value = (bool)property.Value;
                if (value)
                    return 1.0f;
                else
                    return 0.0f;
            }

            Log.Error("Unsupported type " + property.Type + " of property " + property.Name + " for LinkProgressToGameProperty");

            return 0.0f;
        }
    }
}
