/*
 * Moves a filled loading-bar image toward a target percentage and swaps a "max" sprite and a fill
 * color according to which sector of 0..1 the current value falls in. Callers set the target
 * through the SetProgress overloads, which check the value and then call SetFill. On the next
 * frame, Update copies the target into the current value through SetFillImmediate.
 * SetFillImmediate sets fillAmount, raises OnFilled at exactly 1 and refreshes the images. The
 * sprite and color arrays are indexed together, and each sector is 1 divided by the sprite count.
 * The bar registers itself with Game when it is registered.
 */
using PRIBEVAN;

using System;
using UnityEngine;
using UnityEngine.UI;

namespace PRIBEVAN
{
    public class LoadingBar : AbstractPanel, IProgressController
    {
        /// <summary>
        /// Raised by SetFillImmediate whenever the current value becomes exactly 1.
        /// </summary>
        public Action OnFilled;

        [SerializeField]
        Image _backgroundFillImage;
        [SerializeField]
        Image _fillImage;
        [SerializeField]
        Image _meterMax;

        [Range(0, 1)]
        [SerializeField]
        float _targetPercentage;
        /// <summary>
        /// The value currently drawn; Update snaps it to _targetPercentage in one step.
        /// </summary>
        [Range(0, 1)]
        [SerializeField]
        float _currentPercentage;
        [Range(0, 10)]
        [SerializeField]
        float _speed;

        [SerializeField]
        public Sprite[] _meterMaxImages;
        [SerializeField]
        public Color[] _meterColors;
        [SerializeField]
        public Sprite[] StateImages;

        [SerializeField]
        public int CurrentPosition = 0;

        /// <summary>
        /// Width of one sprite sector, set in InitializeImages; it stays 0 if the sprite array is
        /// empty.
        /// </summary>
        float _sector = 0;

        GameProperty _progressProperty;

        protected override void OnReset()
        {
            // Reset starts the bar full.
            _currentPercentage = 1;
            _targetPercentage = 1;
            _speed = 1;
        }

        protected override void OnAwake()
        {
            if (_fillImage == null)
            {
                _fillImage = gameObject.GetComponent<Image>();
            }

            // A zero value counts as unset and is replaced by full, so serialized data cannot
            // start the bar empty.
            if (_currentPercentage == 0)
            {
                _currentPercentage = 1;
            }

            if (_targetPercentage == 0)
            {
                _targetPercentage = 1;
            }

            // Returns early when current already equals target, which leaves fillAmount as it was
            // serialized.
            SetFillImmediate(_targetPercentage);

            InitializeImages();
        }

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
        }


        public float GetProgress()
        {
            // Returns the target, which can be a frame ahead of what is drawn.
            return _targetPercentage;
        }

        public void SetProgress(float value)
        {
            // Values outside 0..1 are rejected without touching the bar.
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

        void InitializeImages()
        {
            if (_meterMaxImages.Length == 0)
            {
                Log.Error("Util", "Loading bar meter Max Images array is empty, at least one image have to be added");
                return;
            }

            // With 4 sprites each sector is 0.25, so a value of 0.6 maps to index 2.
            _sector = 1.0f / _meterMaxImages.Length;
            UpdateUIImage();
        }

        void UpdateUIImage()
        {
            if (_meterMaxImages.Length == 0)
            {
                return;
            }

            // At exactly 1 the division would give the sprite count as the index (1 / 0.25 = 4
            // with four sprites), so the full case picks the last sprite and color directly.
            if (_currentPercentage == 1)
            {
                _meterMax.sprite = _meterMaxImages[_meterMaxImages.Length - 1];
                Color c = _meterColors[_meterColors.Length - 1];
                _fillImage.color = c;
            }
            else
            {
                // Divides and then truncates: 0.49 with a sector of 0.25 gives 1.96, so index 1 is
                // used for both the sprite and the color.
                _meterMax.sprite = _meterMaxImages[(int)(_currentPercentage / _sector)];
                Color c = _meterColors[(int)(_currentPercentage / _sector)];
                _fillImage.color = c;
            }
        }

        public void SetProgress(GameProperty value)
        {
            if (value == null)
            {
                Log.Error("Util", "GameProperty was null");
                return;
            }

            if (!value.IsSet())
            {
                Log.Error("Util", "GameProperty's value was not set");
                return;
            }

            // Only float properties are accepted, and the value is applied only when Get succeeds.
            if (value.Type != typeof(float))
            {
                Log.Error("Util", "Loading bar SetProgress expects type of float but got: " + value.Type);
                return;
            }

            if (value.Get(out float percentage))
            {
                SetProgress(percentage);
            }
        }

        public void SetFill(float percentage)
        {
            _targetPercentage = percentage;
            // Refreshes the images from the current value, which keeps the old percentage until
            // Update runs.
            UpdateUIImage();
        }

        public void SetFillImmediate(float percentage)
        {
            // Uses exact float comparison; an equal value skips the update and does not raise
            // OnFilled again.
            if (percentage == _currentPercentage)
            {
                return;
            }

            _targetPercentage = percentage;
            _currentPercentage = percentage;

            _fillImage.fillAmount = _currentPercentage;
            if (_currentPercentage == 1)
            {
                OnFilled?.Invoke();
            }

            UpdateUIImage();
        }

        void Update()
        {
            // Once a new target is set, the next frame applies it in one step.
            if (_currentPercentage == _targetPercentage)
            {
                return;
            }
            SetFillImmediate(_targetPercentage);
        }
    }
}
