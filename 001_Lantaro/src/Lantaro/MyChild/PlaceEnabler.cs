/*
 * Shows or hides its GameObject by place. Each time the Place property changes, GameTimeService's
 * place name is parsed case-insensitively into a RoomLocation, and the object stays active only if
 * all of that value's flags fall within the configured mask.
 */
using UnityEngine;
using System;
using PRIBEVAN;

namespace Lantaro.MyChild
{
    public class PlaceEnabler : ManagedBehaviour
    {
        [SerializeField, EnumFlag]
        private RoomLocation _activeRoomLocation;

        protected override void OnGameLoaded()
        {
            base.OnStart();
            PRIBEVAN.GlobalProperties.Register("Place", OnChangedObserver);
        }

        private void OnChangedObserver(GameProperty arg0)
        {
            ChangedTimeInternal();
        }

        public void ChangedTimeInternal()
        {
            // A None mask leaves the object's active state untouched.
            if (_activeRoomLocation == RoomLocation.None)
            {
                return;
            }

            try
            {
                string place = Singleton<GameTimeService>.Instance.Place;
                if (place == "Undefined") return;

                // A name that fails to parse throws; the exception is logged once, and the active
                // state stays as it was.
                RoomLocation placeAsEnum = (RoomLocation)Enum.Parse(typeof(RoomLocation), place, true);

                if ((_activeRoomLocation & placeAsEnum) == placeAsEnum)
                {
                    gameObject.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
            catch (Exception e)
            {
                PRIBEVAN.Log.ErrorOnce("Time", "Time.ChangedTime", "Caught exception when trying to parse "
                    + Singleton<GameTimeService>.Instance.Place
                    + " to RoomLocation enum "
                    + e);
            }
        }
    }
}
