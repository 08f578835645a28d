/*
 * Plays ambience that depends on place and time of day, plays transition sound effects, and
 * handles music and SFX volume. On game load it starts living room ambience, subscribes to
 * PeriodOfDay, Place, Navigation/Outside/IsAccessible and IsSleeping, then picks ambience for the
 * current place; PreGameReset stops all audio and removes those subscriptions. A Place change
 * plays an exit sound for the previous place, the bed's sleeping sound if it applies, then
 * re-selects ambience from the Navigation rules. Window accessibility toggles open or close
 * sounds. Volumes are set on two Fabric components found by name and saved as strings through
 * DataSave_GARLEDEX.
 */
using System;
using Audio;
using System.Collections.Generic;
using PRIBEVAN;
using GameTime = PRIBEVAN.GameTime;
using GameProperties = PRIBEVAN.GlobalProperties;
using Lantaro;
using Lantaro.MyChild;
using UnityEngine;
using Fabric;

namespace Lantaro.MyChild
{
	public class SoundService : Service<SoundService>
	{
		/// <summary>
		/// Ambience event last started. Comparing against it avoids restarting unchanged ambience
		/// and names the event to stop.
		/// </summary>
		string _previousAmbientSound;

		string _currentOutsideSound;
		string _previousOutsideSound;

		string _place = "LivingRoom";
		string _previousPlace;

		[SerializeField]
		[Audio.AudioEvent]
		string _audioCloseWindow;

		[SerializeField]
		[Audio.AudioEvent]
		string _audioOpenWindow;

		//====================
		// AUDIO
		
		bool _hasLoadedAudioComponents = false;

		Fabric.Component _musicComponent;
		Fabric.Component _sfxComponent;

		protected override void OnStart()
		{
			base.OnStart();
			// Fabric may not be ready yet; the volume setters retry this lookup while their
			// component is null.
			_hasLoadedAudioComponents = TryGetAndAssignAudioComponents();
		}

		public override void PreGameReset()
		{
			base.PreGameReset();

			FabricAudioController controller = AudioManager.GetController<FabricAudioController>();

			controller.StopAll();

			// Removes the four handlers that OnGameLoaded registers; the two lists must stay in
			// step.
			GameProperties.Deregister("PeriodOfDay", OnPeriodUpdated);
			GameProperties.Deregister("Place", OnPlaceChanged);
			GameProperties.Deregister("Navigation/Outside/IsAccessible", OnWindowChanged);
			GameProperties.Deregister("IsSleeping", OnSleepingChanged);

			_previousAmbientSound = string.Empty;
		}

		protected override void OnGameLoaded()
		{
			AudioManager.Controller.PlayAudioEvent("Ambience/LivingRoom", restartIfPlaying: true);
			_previousAmbientSound = "Ambience/LivingRoom";

			GameProperties.Register("PeriodOfDay", OnPeriodUpdated);
			GameProperties.Register("Place", OnPlaceChanged);
			GameProperties.Register("Navigation/Outside/IsAccessible", OnWindowChanged);
			GameProperties.Register("IsSleeping", OnSleepingChanged);

			// Read after registering. If Place is unset this is null, no navigation matches, and
			// the living room ambience started above is stopped.
			_place = GameProperties.Get("Place", (string)null);

			PlayTimeSpecificAmbientSoundForCurrentPlace();
		}

		private void OnSleepingChanged(GameProperty isSleeping)
		{
			bool sleeping = isSleeping.Get<bool>();

			// Waking does nothing here; the sleeping sound stops only when the place changes away
			// from BedroomBed.
			if (sleeping == true)
			{
				HandleCurrentRoomSound();
			}
		}

		//====================================================
		// Audio
		//====================================================

		private bool TryGetAndAssignAudioComponents()
		{
			if (Fabric.FabricManager.Instance == null) return false;

			_musicComponent = Fabric.FabricManager.Instance.GetComponentByName("Fabric_Music");
			_sfxComponent = Fabric.FabricManager.Instance.GetComponentByName("Fabric_SFX");

			bool audioLoaded = _musicComponent && _sfxComponent;
			return audioLoaded;
		}

		const string PlayerPrefs_Name_Music = "MCL_Music_Volume";
		const string PlayerPrefs_Name_SFX = "MCL_SFX_Volume";

		public void LoadVolumePreferences()
		{
			// A missing saved value gives full volume, 1.
			this.SetMusicVolume(DataSave_GARLEDEX.GetData_Float(PlayerPrefs_Name_Music, 1f));
			this.SetSFXVolume(DataSave_GARLEDEX.GetData_Float(PlayerPrefs_Name_SFX, 1f));
		}

		public void SaveVolumeToPreferences()
		{
			DataSave_GARLEDEX.SaveData(PlayerPrefs_Name_Music, this.GetMusicVolume().ToString());
			DataSave_GARLEDEX.SaveData(PlayerPrefs_Name_SFX, this.GetSFXVolume().ToString());
		}

		public void SetMusicVolume(float volume)
		{
			if (this._musicComponent == null)
			{
				// If Fabric is still unavailable, the component stays null and the volume is not
				// applied.
				this.TryGetAndAssignAudioComponents();
			}

			this.SetComponentVolume(this._musicComponent, volume);
		}

		public float GetMusicVolume()
		{
			return this.GetComponentVolume(this._musicComponent);
		}

		public void SetSFXVolume(float volume)
		{
			if (this._sfxComponent == null)
			{
				this.TryGetAndAssignAudioComponents();
			}

			this.SetComponentVolume(this._sfxComponent, volume);
		}

		public float GetSFXVolume()
		{
			return this.GetComponentVolume(this._sfxComponent);
		}

		private void SetComponentVolume(Fabric.Component component, float volume)
		{
			if (component == null) return;

			component.Volume = volume;
		}

		private float GetComponentVolume(Fabric.Component component)
		{
			// Reports 1 for a missing component, which matches the load default.
			if (component == null) return 1f;

			return component.Volume;
		}

		void OnPeriodUpdated(GameProperty periodOfDay)
		{
			PlayTimeSpecificAmbientSoundForCurrentPlace();
		}

		void OnWindowChanged(GameProperty navigationOutsideAccessible)
		{
			if (navigationOutsideAccessible.Get<bool>())
			{
				AudioManager.Controller.PlayAudioEvent(_audioOpenWindow, restartIfPlaying: true);
			}
			else
			{
				AudioManager.Controller.PlayAudioEvent(_audioCloseWindow, restartIfPlaying: true);
			}
		}

		public void OnPlaceChanged(GameProperty place)
		{
			// Captured before being overwritten, because HandleExitFromSound switches on the
			// previous place.
			_previousPlace = _place;
			_place = place.Get<string>();

			HandleExitFromSound();
			HandleCurrentRoomSound();
			PlayTimeSpecificAmbientSoundForCurrentPlace();
		}

		//====================================================
		// Ambience Sounds
		//====================================================

		private List<Navigation> _navigations;

		private void PlayTimeSpecificAmbientSoundForCurrentPlace()
		{
			if (_navigations.IsNullOrEmpty())
			{
				// Loaded once and reused; fetched again only while the list is null or empty.
				_navigations = GameRules<MyChildRules>.GetAs<INavigation, Navigation>(true);
			}

			String ambientSound = null;
			foreach (Navigation navigation in _navigations)
			{
				// The first case-insensitive scene match wins. Example: AmbientSound A with
				// AmbientSoundEvening B gives B in the Evening period and A otherwise; an empty
				// evening value keeps A.
				if (navigation.SceneName.Equals(_place, StringComparison.OrdinalIgnoreCase))
				{
					ambientSound = navigation.AmbientSound;

					if (GameProperties.Get("PeriodOfDay", GameTime.TimeOfDayPeriod.Undefined) ==
					    GameTime.TimeOfDayPeriod.Evening && !string.IsNullOrEmpty(navigation.AmbientSoundEvening))
					{
						ambientSound = navigation.AmbientSoundEvening;
					}

					break;
				}
			}

			// A null result, when nothing matches, stops the old ambience and plays nothing; an
			// unchanged name restarts nothing.
			if (_previousAmbientSound != ambientSound)
			{
				if (!string.IsNullOrEmpty(_previousAmbientSound))
					AudioManager.Controller.StopAudioEvent(_previousAmbientSound);
				if (!string.IsNullOrEmpty(ambientSound))
					AudioManager.Controller.PlayAudioEvent(ambientSound, restartIfPlaying: true);

				_previousAmbientSound = ambientSound;
			}
		}

		private void HandleCurrentRoomSound()
		{
			switch (_place)
			{
				case "BedroomBed":
					// The sleeping sound plays only for the bed while IsSleeping is true; other
					// places have no entry sound.
					bool sleeping = GameProperties.Get("IsSleeping", false);
					if (sleeping == true)
					{
						AudioManager.Controller.PlayAudioEvent("SFX/Sleeping", restartIfPlaying: true);
					}

					break;
			}
		}

		private void HandleExitFromSound()
		{
			switch (_previousPlace)
			{
				case "KitchenTable":
					AudioManager.Controller.PlayAudioEvent("SFX/ChairStand", restartIfPlaying: true);
					break;
				case "BedroomCloset":
					AudioManager.Controller.PlayAudioEvent("SFX/BedroomCupboardClosing", restartIfPlaying: true);
					break;
				case "BathroomTub":
					AudioManager.Controller.PlayAudioEvent("SFX/GetOutBath", restartIfPlaying: true);
					break;
				case "BedroomBed":
					AudioManager.Controller.StopAudioEvent("SFX/Sleeping");
					break;
			}
		}
	}
}
