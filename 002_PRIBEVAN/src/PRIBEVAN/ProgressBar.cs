/*
 * Shows progress either as an image fill or as a slider value, chosen by the serialized type.
 * Callers set a target through the SetProgress overloads, which check range and type before
 * SetFill stores it. Update compares current and target within Mathf.Epsilon and applies the
 * target in one step through SetFillImmediate. OnAwake forces the serialized target onto the
 * display so the bar is drawn correctly from the first frame.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace PRIBEVAN
{
    public class ProgressBar : AbstractPanel, IProgressController
    {
        public UnityEvent OnFilled;
        public UnityEvent OnEmpty;

        /// <summary>
        /// Image writes fillAmount and Slider writes the slider value; any other value is logged
        /// and leaves the display unchanged.
        /// </summary>
        [SerializeField]
        ProgressBarType _type;

        [SerializeField]
        Slider _slider;
        [SerializeField]
        Image _fillImage;

        [Range(0, 1)]
        [SerializeField]
        float _targetPercentage;
        [Range(0, 1)]
        [SerializeField]
        float _currentPercentage;
        [Range(0, 10)]
        [SerializeField]
        float _speed;

        GameProperty _progressProperty;

        protected override void OnReset()
        {
            _currentPercentage = 1;
            _targetPercentage = 1;
            _speed = 1;
        }

        protected override void OnAwake()
        {
            // Missing references are looked up on this same object, and only the one that matches
            // _type is used.
            if (_fillImage == null)
            {
                _fillImage = gameObject.GetComponent<Image>();
            }
            if (_slider == null)
            {
                _slider = gameObject.GetComponent<Slider>();
            }

            // Forced so the display is written even when target and current already match.
            SetFillImmediate(_targetPercentage, forcedOverride: true);
        }

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
        }

        public float GetProgress()
        {
            // Returns the target value, which can be a frame ahead of the display.
            return _targetPercentage;
        }

        public void SetProgress(float value)
        {
            // Both 0 and 1 are accepted.
            if (value < 0 || value > 1)
            {
                Log.Error("Util", "Loading bar SetProgress expects a float value as a percentage between 0 and 1, but got: " + value);
                return;
            }
            SetFill(value);
        }

        public void SetProgress(IProgressController progress)
        {
            float value = progress.GetProgress();
            SetProgress(value);
        }

        public void SetProgress(GameProperty value)
        {
            if(value == null)
            {
                Log.Error("Util", "GameProperty was null");
                return;
            }

            if (!value.IsSet())
            {
                Log.Error("Util", "GameProperty's value was not set");
                return;
            }

            if (value.Type != typeof(float))
            {
                Log.Error("Util", "Loading bar SetProgress expects type of float but got: " + value.Type);
                return;
            }

            // The bar is updated only when Get reports success.
            if (value.Get(out float percentage))
            {
                SetProgress(percentage);
            }
        }

        public void SetFill(float percentage)
        {
            // Only stores the target; the display changes on the next Update.
            _targetPercentage = percentage;
        }

        public void SetFillImmediate(float percentage, bool forcedOverride = false)
        {
            // Compares within Mathf.Epsilon rather than by exact equality, and forcedOverride
            // skips the check.
            if (Mathf.Abs(percentage - _currentPercentage) < Mathf.Epsilon && !forcedOverride)
            {
                return;
            }

            _targetPercentage = percentage;
            _currentPercentage = percentage;
            if(_type == ProgressBarType.Image)
            {
                _fillImage.fillAmount = _currentPercentage;
            }
            else if (_type == ProgressBarType.Slider)
            {
                _slider.value = _currentPercentage;
            }
            else
            {
                Log.Error("Loading", "Loading type not supported: " + _type);
            }
           
        }

        void Update()
        {
            if (Mathf.Abs(_currentPercentage - _targetPercentage) < Mathf.Epsilon)
            {
                return;
            }
            SetFillImmediate(_targetPercentage);
        }
    }

}
