/*
 * Reads screen settings from a JSON file in the persistent data folder, writing defaults when the
 * file is missing or empty, and caches them; Awake applies the stored size windowed when Windowed
 * is set.
 */
using UnityEngine;
using System.IO;
using Newtonsoft.Json;

namespace PRIBEVAN
{
	public class GameSettingsManager : MonoBehaviour
	{
		private GameSettings _loadedSettings;

		public readonly int DefaultWidth = 512;
		public readonly int DefaultHeight = 1024;

		public string SettingsFolderPath => Application.persistentDataPath + '/';
		public string SettingsFilepath => SettingsFolderPath + nameof( GameSettings ) + ".json";

		public bool IsPlatformMobile => ( Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.IPhonePlayer );

		public bool UseWindowedOnPlatform => !IsPlatformMobile;

		public GameSettings DefaultGameSettings => new GameSettings( UseWindowedOnPlatform, DefaultWidth, DefaultHeight );
		public GameSettings GameSettings {
			get
			{
				// Cached after the first read, so later calls skip all file access.
				if( _loadedSettings != null ) { return _loadedSettings; }

				if( !File.Exists( SettingsFilepath ) )
				{
					// Creates an empty file so the empty-content branch below fills it with
					// defaults.
					Directory.CreateDirectory( SettingsFolderPath );
					File.WriteAllText( SettingsFilepath, string.Empty );
				}

				string json = File.ReadAllText( SettingsFilepath );

				if( string.IsNullOrEmpty( json ) )
				{
					_loadedSettings = DefaultGameSettings;

					var serializedSettings = JsonConvert.SerializeObject( _loadedSettings, Formatting.Indented );
					File.WriteAllText( SettingsFilepath, serializedSettings );
				}
				else
				{
					try
					{
						var loadedSettings = JsonConvert.DeserializeObject<GameSettings>( json );
						// The JSON literal null deserializes to null, which also falls back to
						// defaults.
						if( loadedSettings != null )
						{
							_loadedSettings = loadedSettings;
						}
						else
						{
							_loadedSettings = DefaultGameSettings;
						}
					}
					catch( System.Exception ex )
					{
						_loadedSettings = DefaultGameSettings;
						// Deleting the unreadable file lets the next launch recreate it with
						// defaults.
						File.Delete( SettingsFilepath );

						Log.Error( $"Failed to load Game Settings: {ex}" );
					}
				}

				return _loadedSettings;
			}
		}

		protected void Awake()
		{
			GameSettings settings = GameSettings;

			// Defaults are non-windowed on Android and iPhone, so there the resolution stays
			// untouched.
			if( settings.Windowed )
			{
				Screen.SetResolution( settings.Width, settings.Height, false );
			}
		}
	}
}
