/*
 * Shows or hides a named panel to follow a boolean global property, registering for that
 * property's updates once the game has loaded.
 */
using PRIBEVAN;
using UnityEngine;

namespace Lantaro.MyChild
{
	public class GamePropertyPanel : AbstractNamedPanel
	{
		[GlobalProperty(typeof(bool))][SerializeField] private string _gameProperty;
		
		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();
			GlobalProperties.Register(_gameProperty, OnPropertyUpdated);
		}

		void OnPropertyUpdated(GameProperty arg0)
		{
			if (arg0.Get<bool>())
			{
				Enable();
			}
			else
			{
				Disable();
			}
		}
	}
}
