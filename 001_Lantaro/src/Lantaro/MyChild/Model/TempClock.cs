/*
 * Drives a clock display from GameTimeService. Once the game loads it subscribes to time changes,
 * and each change tweens a pointer rotation and an overlay fill over one second and swaps an icon
 * sprite. The angle is a quarter turn per major period minus part of that quarter for the minor
 * period, and the fill is that angle's size over 360. ForceUpdate applies the same values at once,
 * without tweens.
 */
using DG.Tweening;
using PRIBEVAN;
using GameTime = PRIBEVAN.GameTime;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild.Model {
    public class TempClock : ManagedBehaviour
    {
        public RectTransform pointer;
        public Image overlay;
        public Image Icon;
        public Sprite[] Icons;

        protected GameTimeService _gameTimeService;

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();
            _gameTimeService = Singleton<GameTimeService>.Instance;
            _gameTimeService.OnGameTimeChanged.AddListener(OnDayTimeChanged);
        }

        protected virtual void OnDayTimeChanged()
        {
            // Each OnComplete recomputes the value from the service and snaps to it, so the end
            // state matches the current time even if the time changed during the tween.
            pointer.DORotate(new Vector3(pointer.rotation.x, pointer.rotation.y, GetMajorRotation() - GetMinorRotation()), 1).OnComplete(() =>
            {
                pointer.rotation = Quaternion.Euler(pointer.rotation.x, pointer.rotation.y, GetMajorRotation() - GetMinorRotation());
            });

            DOTween.To(() => overlay.fillAmount, x => { overlay.fillAmount = x; }, (Mathf.Abs(GetMajorRotation() - GetMinorRotation()) / 360), 1).OnComplete(() =>
            {
                overlay.fillAmount = (Mathf.Abs(GetMajorRotation() - GetMinorRotation()) / 360);
            });

            UpdateIcon();
        }

        /// <summary>
        /// Morning gives 0, Noon -90, Afternoon -180, and Evening and EveningOvertime -270. Night
        /// and any other period fall back to 0.
        /// </summary>
        protected virtual float GetMajorRotation()
        {
            switch (_gameTimeService.GetMajorTimePeriod().MajorPeriod)
            {
                case GameTime.TimeOfDayPeriod.Morning: return 0;
                case GameTime.TimeOfDayPeriod.Noon: return -90;
                case GameTime.TimeOfDayPeriod.Afternoon: return -180;
                case GameTime.TimeOfDayPeriod.Evening: return -270;
                case GameTime.TimeOfDayPeriod.EveningOvertime: return -270;
                case GameTime.TimeOfDayPeriod.Night: return 0;
                default: return 0;
            }
        }

        protected void UpdateIcon()
        {
            // Entries 0 to 3 are read, so a non-empty Icons array needs four sprites.
            if (Icons.Length <= 0 || Icon == null)
                return;

            switch (_gameTimeService.GetMajorTimePeriod().MajorPeriod)
            {
                case GameTime.TimeOfDayPeriod.Undefined:
                case GameTime.TimeOfDayPeriod.Morning:
                    Icon.sprite = Icons[0];
                    break;
                case GameTime.TimeOfDayPeriod.Noon:
                    Icon.sprite = Icons[1];
                    break;
                case GameTime.TimeOfDayPeriod.Afternoon:
                    Icon.sprite = Icons[2];
                    break;
                case GameTime.TimeOfDayPeriod.Evening:
                    Icon.sprite = Icons[3];
                    break;
                case GameTime.TimeOfDayPeriod.EveningOvertime:
                    Icon.sprite = Icons[3];
                    break;
                case GameTime.TimeOfDayPeriod.Night:
                    Icon.sprite = Icons[3];
                    break;
            }
        }

        /// <summary>
        /// Splits 90 degrees evenly by the minor period count, counting from minor value 1. For
        /// example, 3 minor periods at minor value 2 give 30, so at Noon the angle is -90 - 30 =
        /// -120 and the fill is 120 / 360, about 0.33.
        /// </summary>
        protected virtual float GetMinorRotation()
        {
            int minorPeriods = _gameTimeService.GetMajorTimePeriod().NumMinorPeriods;
            float percentageTimePerMinorPeroid = (float)90f / minorPeriods;
            return percentageTimePerMinorPeroid * ((int)_gameTimeService.MinorPeriod - 1);
        }

        public virtual void ForceUpdate()
        {
            // Lets the clock be refreshed before OnGameLoaded has set the service, and subscribes
            // here in that case.
            if (_gameTimeService == null)
            {
                _gameTimeService = Singleton<GameTimeService>.Instance;
                _gameTimeService.OnGameTimeChanged.AddListener(OnDayTimeChanged);
            }
            pointer.rotation = Quaternion.Euler(pointer.rotation.x, pointer.rotation.y, GetMajorRotation() - GetMinorRotation());
            overlay.fillAmount = (Mathf.Abs(GetMajorRotation() - GetMinorRotation()) / 360);
            UpdateIcon();
        }
    }
}
