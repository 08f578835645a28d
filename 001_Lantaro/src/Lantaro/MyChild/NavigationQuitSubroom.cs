/*
 * Shows the sub-room exit button only while the current place is a sub room whose parent
 * navigation is unlocked, and sends the player to that parent room on request. OnGameLoaded
 * subscribes to the global "Place" property and applies its current value at once; OnDestroy
 * unsubscribes. OnPlaceUpdated matches the scene name to a Navigation rule and stores it. Update
 * then re-checks the parent's unlock state every frame, so the button appears once the parent is
 * unlocked later. TurnOn and TurnOff only touch the target object when the _enabled flag actually
 * changes.
 */
using System.Collections.Generic;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;

namespace Lantaro.MyChild
{
	//Gets a ref to to the UI Button for exiting the sub room scene, then hides it until the player enters the sub room scene
	public class NavigationQuitSubroom : ManagedBehaviour
	{
		[SerializeField]
        private GameObject targetObject;
        private Navigation _currentNavigation;
		private List<NavigationActivity> _navActivites;

		/// <summary>
		/// Rules are fetched on first access and cached. Later reads return the same list.
		/// </summary>
		public List<NavigationActivity> NavActivities
        {
            get
            {
				if (_navActivites == null)
					_navActivites = GameRules<MyChildRules>.GetAs<Activity, NavigationActivity>(true);

				return _navActivites;
            }
        } 
		
		private List<Navigation> _navigations;
        public List<Navigation> Navigations {
            get
            {
                if(_navigations == null)
                    _navigations = GameRules<MyChildRules>.GetAs<INavigation, Navigation>(true);

				return _navigations;
            }
        }

		 /// <summary>
		 /// Starts true, so the first TurnOff hides the object, while a first TurnOn does nothing
		 /// because the target is taken as already visible.
		 /// </summary>
		 bool _enabled = true;

		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();
			GlobalProperties.Register("Place", OnPlaceUpdated);
			OnPlaceUpdated(GlobalProperties.Instance["Place"]);
		}

		private void OnDestroy()
		{
			GlobalProperties.Deregister("Place", OnPlaceUpdated);
		}

		private void OnPlaceUpdated(GameProperty placeProperty)
		{
			var scenename = placeProperty.Get<string>();
			Navigation navigation = null;
			foreach (var nav in Navigations)
			{
				if (nav.SceneName == scenename)
				{
					navigation = nav;
					break;
				}
			}
			
			if (navigation == null)
			{
				Log.Error("Navigation","Unable to find Navigation rule that corresponds with place "+ scenename,null);
				TurnOff();
				return;
			}

			_currentNavigation = navigation;
			if (!_currentNavigation.IsSubRoom)
			{
				TurnOff();
				return;
			}
			if (!_currentNavigation.ParentNavigation.IsUnlocked())
			{
				TurnOff();
				return;
			}
            TurnOn();
		}

        private void Update()
        {
			if (_currentNavigation == null)
				return;

			// A non-sub-room, or a sub room without a parent, hides the button. Returning here
			// keeps the unlock checks below from reading a null parent.
			if(!_currentNavigation.IsSubRoom || _currentNavigation.ParentNavigation == null)
            {
				if (_enabled)
					TurnOff();

				return;
            }

			if(_enabled && !_currentNavigation.ParentNavigation.IsUnlocked())
            {
				TurnOff();
            }else if (!_enabled && _currentNavigation.ParentNavigation.IsUnlocked())
            {
				TurnOn();
            }
        }

		private void TurnOff()
        {
			if (!_enabled)
				return;

			_enabled = false;
			targetObject.SetActive(false);
		}

		private void TurnOn()
        {
			if (_enabled)
				return;

			_enabled = true;
			targetObject.SetActive(true);
		}

        [ContextMenu("GoToParentRoom")]
		public void GoToParentRoom()
        {
			// Picks the first NavigationActivity whose Navigation string equals the parent
			// navigation's Name. The run is also skipped if the activity service says it cannot
			// run.
			var parentName = _currentNavigation.ParentNavigation;
			NavigationActivity navToUse = null;
			foreach (var navActiviity in NavActivities)
			{
				if (navActiviity.Navigation == parentName.Name)
				{
					navToUse  = navActiviity;
					break;
				}
			}
			if(navToUse==null)
            {
				Log.Error("Navigation", "Unable to find NavigationActivity that corresponds with "+ parentName.Name, null);
				return;
            }
			if (!ActivityService.Instance.CanRunActivity(navToUse, true,true))
				return;
			ActivityService.Instance.RunActivity(navToUse.Name);
		}
	}
}
