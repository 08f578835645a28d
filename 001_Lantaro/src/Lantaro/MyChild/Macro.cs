/*
 * Turns parsed text commands into game actions. Each public method takes a string array, reads its
 * parameters mostly from index 1 on, and checks them against global properties, game rules,
 * inventories, panels or the audio controller. It then either acts or writes a log entry and
 * returns. The nested static classes group the handlers by area: dialogue variables, adding and
 * removing content, items, spawning, events, navigation, panels, Live2D and logging. The only
 * state kept between calls is the silent-add flag in MultiPurpose, which SilentAdd turns on for
 * the length of one Add call.
 */
namespace Lantaro.MyChild
{
	using UnityEngine;
	using UnityEngine.SceneManagement;
	using System.Linq;
	using DG.Tweening;
	using PRIBEVAN;
	using GameTime = PRIBEVAN.GameTime;
	using System;
	using System.Collections.Generic;
	using Fabric;
	using Lantaro.MyChild.Model;


	public static class Macro{
			/// <summary>
			/// Resolves a name that may be a global property holding a string. It returns null when
			/// no property has that name or when its type is not string, so callers can treat null
			/// as "not a usable property".
			/// </summary>
			public static string TryGetStringFromPossibleProperty( string propertyName ) {
			if ( !GlobalProperties.Contains ( propertyName ) )
				return null;
			var prop = GlobalProperties.Instance[ propertyName ];
			if ( prop.Type != typeof ( string ) )
				return null;
			return prop.Get<string>();
		}

		public static class Dialogue {

			/// <summary>
			/// Accepts tokens with or without a leading "set" in any case. It joins the rest with
			/// single spaces into one expression and tries each operator in turn with
			/// PRIBEVAN.Dialogue.ParseOpVal; the first that parses decides whether the variable is
			/// added to, subtracted from or set. Example: tokens "set", "$coins", "+=", "5" give
			/// the expression "$coins += 5", and "+=" is tried before "+".
			/// </summary>
			public static void Set( string[] tokens ) {

				if ( tokens[ 0 ].EqualsInvariantLower( "set" ) )
					tokens = tokens.TakeFrom( 1 );

				string varName = string.Empty;
				Type t;
				object varVal;
				string opExpression = string.Empty;
				var dialogue = Game.Find<DialogueImplementation>();
				Log.ErrorIf( "Macro", dialogue == null, "No dialogue implementation" );

				// With no tokens the expression stays empty and every operator test is tried on
				// the empty string.
				if ( !tokens.IsNullOrEmpty() ) {
					opExpression = tokens.Length > 1 ? string.Join( " ", tokens ) : tokens[ 0 ];
				}

				//Handle custom operators
				if ( PRIBEVAN.Dialogue.ParseOpVal( opExpression, "add", out varName, out varVal, out t ) ) dialogue.AddToVar( varName, varVal, t );
				else if ( PRIBEVAN.Dialogue.ParseOpVal( opExpression, "+=", out varName, out varVal, out t ) ) dialogue.AddToVar( varName, varVal, t );
				else if ( PRIBEVAN.Dialogue.ParseOpVal( opExpression, "+", out varName, out varVal, out t ) ) dialogue.AddToVar( varName, varVal, t );
				else if ( PRIBEVAN.Dialogue.ParseOpVal( opExpression, "subtract", out varName, out varVal, out t ) ) dialogue.SubtrackFromVar( varName, varVal, t );
				else if ( PRIBEVAN.Dialogue.ParseOpVal( opExpression, "-=", out varName, out varVal, out t ) ) dialogue.SubtrackFromVar( varName, varVal, t );
				else if ( PRIBEVAN.Dialogue.ParseOpVal( opExpression, "-", out varName, out varVal, out t ) ) dialogue.SubtrackFromVar( varName, varVal, t );
				else if ( PRIBEVAN.Dialogue.ParseOpVal( opExpression, "=", out varName, out varVal, out t ) ) dialogue.SetVar( varName, varVal, t );
				else if ( PRIBEVAN.Dialogue.ParseOpVal( opExpression, "==", out varName, out varVal, out t ) ) dialogue.SetVar( varName, varVal, t );
				else if ( PRIBEVAN.Dialogue.ParseOpVal( opExpression, " to ", out varName, out varVal, out t ) ) dialogue.SetVar( varName, varVal, t );
				else {
					// When no operator matches, the second remaining token, with every "$"
					// removed, is used as a game event name and fired with the dialogue's Dialogue
					// object.
					try {
						var type = tokens[ 1 ].Replace( "$", string.Empty );
						GameEventService.Fire( type, dialogue.Dialogue );
					} catch ( Exception e) {
						// Any exception in the fallback, including a missing second token, is
						// caught here and logged with the expression, the token list and the stack
						// trace, instead of propagating.
						Log.Error( "Macro", "Unsupported operation in line: " + opExpression + ". " + PRIBEVAN.Dialogue.TokensToString(tokens) + "\n\n" + e.Message + " : " + e.StackTrace );
					}
				}
			}

		}

		/// <summary>
		/// Handles general-purpose macros: adding and removing content, setting global properties,
		/// audio and the time-of-day period.
		/// </summary>
		public static class MultiPurpose {
			/// <summary>
			/// Read by the "historical" and "item" cases of Add; it is true only while SilentAdd is
			/// running.
			/// </summary>
			static bool _addSilently = false;
			/// <summary>
			/// Dispatches on the lowercased args[1], with args[2] as the id or value. A type name
			/// that matches no case falls through to default, where it is tried as a numeric global
			/// property.
			/// </summary>
			public static void Add ( string[] args ) {
				switch ( args[ 1 ].ToLower() ) {
					case "buff": {
						string id = args[ 2 ];
						Game.Find<Character> ()
							.MoodMatrix.AddTrait ( id );
						break;
					}
					case "activity": {
						string id = args[ 2 ];
						ActivityService.Instance.AddActivity ( id );
						break;
					}
					case "dialogue": {
						string id = args[ 2 ];
						ActivityService.Instance.AddDialogue ( id );
						break;
					}
					case "promise":
						ActivityService.Instance.AddPromise ( args[ 2 ] );
						break;
					case "historical": {
						string id = args[ 2 ];
						// Historical books are looked up among the PageRule entries; an unknown id
						// stops here with a log entry.
						if ( !GameRules<MyChildRules>.Contains<PageRule> ( id ) ) {
							Log.Error ( "Unable to add historical book " + id + " as the name doesn't exist" );
							return;
						}
						GameRules<MyChildRules>.GetAs<PageRule, HistoricalBook>( id, true ).Unlock( _addSilently );
						break;
					}
					case "item": {
						string id = args[ 2 ];
						string targetInventory = string.Empty;
						// An optional fourth argument picks the inventory; otherwise
						// "PlayerInventory" is used.
						if ( args.Length > 3 ) {
							targetInventory = args[ 3 ];
						} else {
							targetInventory = "PlayerInventory";
						}
						var inventory = GameRules<MyChildRules>.Get<GameInventory>( targetInventory, false );
						if ( inventory == null ) {
							Log.Error ( "Macro", "Misspelling or non existing Inventory - " + targetInventory );
							return;
						}
						// For an unknown item the closest existing item key is looked up and
						// logged, which helps spot typos.
						if ( !GameRules<MyChildRules>.Contains<GameItem> ( id ) ) {
							string closestMatch = RuleUtil.FindClosestMatch( id, GameRules<MyChildRules>.Instance.GetKeys<GameItem>() );
							Log.Error ( "Macro", "Can't add item '" + id + "' as it doesn't exist. Closest match is '" + closestMatch + "'" );
							return;
						}
						var item = GameRules<MyChildRules>.Get<GameItem>( id, false );
						inventory.AddItem ( item, _addSilently );
						break;
					}
					case "dirt":
						float dirtinessTarget;
						// A value that is not a number skips the whole case without a log entry.
						var isDirtValue = float.TryParse ( args[ 2 ], out dirtinessTarget );
						if ( isDirtValue ) {
							// If the added dirt plus MyChildProperty.Dirtiness reaches 1 after
							// rounding to two places, all three cleanliness values are set
							// straight to 0. Example: adding 0.4 when the current value is 0.6
							// gives 1.00, so everything becomes 0.
							if (Math.Round(dirtinessTarget + MyChildProperty.Dirtiness, 2, MidpointRounding.AwayFromZero) >= 1) {
								UpdateCleanlinessValues(0, 0, 0);
								break;
							}
							
							// The value is clamped to 0..1 and multiplied by three, matching the
							// three cleanliness properties, so 0.2 becomes 0.6 to spread. A
							// negative value becomes 0, so nothing is spread and only the rounded
							// current values are written back.
							var dirtiness = Mathf.Clamp (dirtinessTarget, 0f, 1f ) * 3;
							//Distribute the dirtiness 0.1 at the time randomly
							var cleanProperties = new Dictionary<string, float>();
							cleanProperties.Add ( "CleanlinessBody", GlobalProperties.Get<float> ( "CleanlinessBody" ) );
							cleanProperties.Add ( "CleanlinessFace", GlobalProperties.Get<float> ( "CleanlinessFace" ) );
							cleanProperties.Add ( "CleanlinessClothes", GlobalProperties.Get<float> ( "CleanlinessClothes" ) );

							// Spends the dirt in steps of 0.1. Rounding the remainder to two
							// places ends the loop when float subtraction leaves a tiny leftover,
							// since 0.6 minus six float steps of 0.1 is not exactly 0. Example:
							// 0.6 spread over Body, Face and Clothes, each at 1.0, might end as
							// 0.8, 0.7 and 0.9, depending on the random picks.
							while ( Math.Round(dirtiness, 2, MidpointRounding.AwayFromZero) > 0f )
							{
								// Only properties still above zero are candidates, so a property
								// that has reached 0 is not picked again.
								string[] keys = cleanProperties.Where(kv => kv.Value > 0f).Select(kv => kv.Key).ToArray();
								if ( keys.Length > 0 ) {
									var cleanKey = UnityEngine.Random.Range ( 0, keys.Length );
									// The last step is smaller than 0.1 when the remaining amount
									// is not a multiple of 0.1.
									var deltaVal = dirtiness >= 0.1f ? 0.1f : dirtiness;
									// A property with at least 0.1 left takes the whole step.
									// Otherwise it takes only what it has, so no value drops below
									// 0, and the rest is spent on later passes.
									if ( cleanProperties[ keys[ cleanKey ] ] - 0.1f >= 0 ) {
										cleanProperties[ keys[ cleanKey ] ] -= deltaVal;
										dirtiness -= deltaVal;
									} else {
										var remainingVal = Mathf.Min( deltaVal, cleanProperties[ keys[ cleanKey ] ] );
										cleanProperties[ keys[ cleanKey ] ] -= remainingVal;
										dirtiness -= remainingVal;
									}
								}
            				}

							// Each result is rounded to one decimal here, and
							// UpdateCleanlinessValues rounds it to one decimal again before
							// storing.
							UpdateCleanlinessValues(
								(float)Math.Round(cleanProperties["CleanlinessBody"], 1, MidpointRounding.AwayFromZero), 
								(float)Math.Round( cleanProperties["CleanlinessFace"], 1, MidpointRounding.AwayFromZero), 
								(float)Math.Round(cleanProperties["CleanlinessClothes"], 1, MidpointRounding.AwayFromZero)
							);
						}
						break;
					// Any other type name is tried as a global property to add to. Example: args
					// "add", "$Money", "5" add 5 to Money if that property exists.
					default:
						//Check for actual dialogue variable
						if ( ParsePropertyAdd( args[ 1 ], args[ 2 ] ) )
							break;
						Log.Error ( "Macro", "Misspelling or trying to add a type that is still not confgured for dialogue adding - " + args[ 1 ] );
						break;
				}
			}

			/// <summary>
			/// Runs Add with _addSilently set, so historical books and items get the silent flag.
			/// The flag is cleared as soon as Add returns.
			/// </summary>
			public static void SilentAdd( string[] args )
			{
				_addSilently = true;
				Add( args );
				_addSilently = false;
			}

			/// <summary>
			/// Writes the three cleanliness global properties, each rounded to one decimal.
			/// </summary>
			static void UpdateCleanlinessValues(float CleanlinessBody, float CleanlinessFace, float CleanlinessClothes)
			{
				GlobalProperties.Set<float> ( "CleanlinessBody", (float)Math.Round( CleanlinessBody, 1) );
				GlobalProperties.Set<float> ( "CleanlinessFace", (float)Math.Round( CleanlinessFace, 1 ) );
				GlobalProperties.Set<float> ( "CleanlinessClothes", (float)Math.Round( CleanlinessClothes, 1 ));
			}

			/// <summary>
			/// Adds a number to an existing global property after stripping a leading "$". Integers
			/// are tried before floats, so "5" is added as an int and "0.5" as a float. It returns
			/// false for an unknown name or a value that is not a number, which makes Add log its
			/// error.
			/// </summary>
			static bool ParsePropertyAdd( string name, string value ) {

				if ( name.StartsWith ( "$" ) ) {
					name = name.Substring ( 1 );
				}

				if ( !GlobalProperties.Contains ( name ) ) {
					return false;
				}

				int intVal;
				if ( int.TryParse ( value, out intVal ) ) {
					GlobalProperties.Add<int> ( name, intVal );
					return true;
				}

				float floatVal;
				if ( float.TryParse ( value, out floatVal ) ) {
					GlobalProperties.Add<float> ( name, floatVal );
					return true;
				}
				return false;
			}

			/// <summary>
			/// Handles only the "music" target. "down" stops the music and "up" starts the music
			/// event again with restart false; any other direction or target is logged.
			/// </summary>
			public static void Fade( string[] args ) {
				var direction = args[ 1 ].ToLower();
				var target = args[ 2 ].ToLower();

				var audioController = Audio.AudioManager.GetController<FabricAudioController>();

				if ( target.EqualsInvariantLower ( "music" ) ) {
					if ( direction.EqualsInvariantLower ( "down" ) ) {
						audioController.StopMusic( );
					} else if ( direction.EqualsInvariantLower ( "up" ) ) {
						audioController.PlayMusicEvent( false );
					} else {
						Log.Error ( "Fade macro implementation did not implemented the command: " + direction );
					}
				} else {
					Log.Error ( "Fade macro implementation was not implemented for target: " + target );
				}
			}

			/// <summary>
			/// args[1] picks the kind and args[2] the event id. A fourth argument "restart" turns
			/// on the restart flag for music, stinger and motion.
			/// </summary>
			public static void Play( string[] args ) {
				string id = string.Empty;
				// The id read here is lowercased and optional, but the "audio" and "sfx" cases
				// read args[2] directly and keep its case.
				if ( args.ExistsAt ( 2 ) ) {
					id = args[ 2 ].ToLower();
				}
				var audioController = Audio.AudioManager.GetController<FabricAudioController>();
				
				switch ( args[ 1 ].ToLower() ) {
					case "audio":
						var variable = args[2];
						if ( !string.IsNullOrEmpty ( variable ) )
						{
							Audio.AudioManager.Controller.PlayAudioEvent ( variable );
						}
						else
						{
							Log.Error ( "audio parameter was null" );
						}
						break;
					case "sfx":
						string sfx = args[2];
						if ( !string.IsNullOrEmpty ( sfx ) )
						{
							Audio.AudioManager.Controller.PlayAudioEvent ( sfx );
						}
						else
						{
							Log.Error ( "audio parameter was null" );
						}
						break;
					case "music":
						// Without an id, the PlayMusicEvent overload that takes only the restart
						// flag is called.
						bool restart = false;
						if ( args.ExistsAt ( 3 ) && args[ 3 ].ToLower () == "restart" ) {
							restart = true;
						}
						if ( !string.IsNullOrEmpty( id ) ) {
							audioController.PlayMusicEvent ( id , restart);
						} else {
							audioController.PlayMusicEvent ( restart);
						}
						break;
					case "stinger":
						bool restartStinger = false;
						if ( args.ExistsAt ( 3 ) && args[ 3 ].ToLower () == "restart" ) {
							restartStinger = true;
						}
						if ( !string.IsNullOrEmpty ( id ) ) {
							audioController.PlayStingerEvent ( id , restartStinger);
						} else {
							Log.Error ( "Music parameter was null" );
						}
						break;
					case "motion":
						bool restartMotion = false;
						if ( args.ExistsAt ( 3 ) && args[ 3 ].ToLower () == "restart" ) {
							restartMotion = true;
						}
						if ( !string.IsNullOrEmpty ( id ) ) {
							audioController.PlayMotionEvent ( id , restartMotion);
						} else {
							Log.Error ( "Music parameter was null" );
						}
						break;
					// The deprecated "audiostop" form logs an error but still stops the event. A
					// kind that matches no case falls through the switch without a log entry.
					case "audiostop":
						var variableAudio = args[2];
						if ( !string.IsNullOrEmpty ( variableAudio ) ) {
							Log.Error ( "Calling deprecated Play command 'audiostop'." );
							Audio.AudioManager.Controller.StopAudioEvent ( variableAudio );
						}
						break;
				}
			}

			/// <summary>
			/// Mirrors Play for stopping. "audio" and "stinger" stop a named audio event and log
			/// when no name is given; "music" stops a named music event, or calls StopMusic when
			/// there is no name. Unknown kinds do nothing.
			/// </summary>
			public static void Stop( string[] args )
			{
				string command = args[ 1 ].ToLower();
				string value = string.Empty;
				if ( args.ExistsAt ( 2 ) ) {
					value = args[ 2 ].ToLower();
				}

				var audioController = Audio.AudioManager.GetController<FabricAudioController>();
				switch ( command )
				{
					case "audio":
						if ( !string.IsNullOrEmpty( value ) )
						{
							Audio.AudioManager.Controller.StopAudioEvent ( value );
						}
						else
						{
							Log.Error ( "Audio parameter was null" );
						}
						break;
					case "music":
						if ( !string.IsNullOrEmpty( value ) ) {
							audioController.StopMusicEvent(value);
						} else {
							audioController.StopMusic( );
						}
						break;
					case "stinger":
						if ( !string.IsNullOrEmpty( value ) ) {
							Audio.AudioManager.Controller.StopAudioEvent(value);
						} else {
							Log.Error ( "Audio parameter was null" );
						}
						break;
				}
			}

			/// <summary>
			/// Switches the current time-of-day period to the named GameTime.TimeOfDayPeriod value.
			/// </summary>
			public static void Major ( string[] args ) {
				if ( String.IsNullOrEmpty ( args[ 1 ] ) ) {
					Log.Error ( "Major macro had no parameter" );
					return;
				}
				// Enum.Parse ignores case here, so "Morning" and "morning" both match. A name
				// that is not in the enum is logged.
				object target = null;
				// A parse failure is swallowed, so target stays null and the type check below logs
				// the bad name.
				try {
					target = Enum.Parse ( typeof( GameTime.TimeOfDayPeriod ), args[ 1 ] , true);
				} catch ( Exception ) {
				}
				if ( target is GameTime.TimeOfDayPeriod ) {
					GameTimeService.Instance.UpdatePeriod ( (GameTime.TimeOfDayPeriod)target);
				} else {
					Log.Error ( "Change Major Macro", "Unable to parse \"" + args[ 1 ] + "\" to TimeOfDayPeriod" );
				}
			}

			/// <summary>
			/// Counterpart of Add for buffs, activities and items. Other type names are only
			/// logged, with a separate message when they start with "$".
			/// </summary>
			public static void Remove ( string[] args ) {
				switch ( args[ 1 ].ToLower() ) {

					case "buff": {
						string id = args[ 2 ];
						Game.Find<Character> ().MoodMatrix.RemoveTrait( id );
						break;
					}
					case "activity": {
						string id = args[ 2 ];
						string parent = string.Empty;
						
						// Without a fourth argument the activity is removed with the parent
						// "Undefined".
						if ( args.Length > 3 ) {
							parent = args[ 3 ];
							ActivityService.Instance.RemoveActivity(id, parent);
						}
						else {
							ActivityService.Instance.RemoveActivity(id, "Undefined");
						}
						break;
					}
					case "item":
						string idItem = args[ 2 ];
						string targetInventory = string.Empty;
						if ( args.Length > 3 ) {
							targetInventory = args[ 3 ];
						} else {
							targetInventory = "PlayerInventory";
						}
						var inventory = GameRules<MyChildRules>.Get<GameInventory>( targetInventory, false );
						if ( inventory == null ) {
							Log.Error ( "Macro", "Misspelling or non existing Inventory - " + targetInventory );
							return;
						}
						// "all", in any case, empties a named inventory, but this is refused for
						// PlayerInventory.
						if ( idItem.ToLower () == "all" ) {
							if ( targetInventory == "PlayerInventory" ) {
								Log.Error ( "Macro", "The PlayerInventory can not be cleared of items" );
								return;
							}
							inventory.RemoveAllItems ();
						} else {
							var itemToRemove = GameRules<MyChildRules>.Get<GameItem>( idItem, false );
							if ( itemToRemove == null ) {
								Log.Error ( "Macro", "Misspelling or non existing Inventory Item '" + idItem + "'" );
								return;
							}
							inventory.RemoveItem ( itemToRemove );
						}
						break;
					default:
						if ( args[ 1 ].StartsWith ( "$" ) ) {
							Log.Error( "Macro" , "You are attempting to use the Add macro to set a variable this is wrong: " + String.Join( " ", args ) );
						} else {
							Log.Error ( "Macro", "Misspelling or trying to remove a type that is still not confgured for dialogue removing - " + args[ 1 ] );
						}
						break;
				}
			}

			/// <summary>
			/// Sets an existing global property from text; ForceSet does the same with force passed
			/// as true.
			/// </summary>
			public static void Set( string[] args ) {
				if ( ParsePropertySet( args[ 1 ], args[ 2 ] ) )
					return;
				Log.Error( "Macro", "Misspelling or trying to set a type that is still not confgured for macro setting - " + args[ 1 ] );
			}

			public static void ForceSet ( string[] args ) {
				if ( ParsePropertySet( args[ 1 ], args[ 2 ], true ) )
					return;
				Log.Error ( "Macro", "Misspelling or trying to set a type that is still not confgured for macro setting - " + args[ 1 ] );
			}

			/// <summary>
			/// Tries the value as an int, then a bool, then a float, then a string, so "1" is
			/// stored as an int, "true" as a bool, "0.5" as a float and anything else as a string.
			/// It returns false only for an unknown name or when the string set throws, and the
			/// callers then log. Unlike ParsePropertyAdd, a leading "$" is kept in the name.
			/// </summary>
			static bool ParsePropertySet( string name, string value, bool force = false )
			{
				if ( !GlobalProperties.Contains( name ) )
				{
					Log.Error( "Macro", "Variable '" + name + "' is not a known Property. Can't set the value " + value + "!" );
					return false;
				}

				int intVal;
				if ( int.TryParse( value, out intVal ) ) {
					GlobalProperties.Set<int>( name, intVal, force );
					return true;
				}
				
				float floatVal;
				bool boolVal;
				if ( bool.TryParse( value, out boolVal ) ) {
					GlobalProperties.Set<bool>( name, boolVal, force );
					return true;
				}
				if ( float.TryParse( value, out floatVal ) ) {
					GlobalProperties.Set<float>( name, floatVal, force );
					return true;
				}
				// An exception from the string set is caught, logged with the name and value, and
				// turned into a false result.
				try {
					GlobalProperties.Set<string>( name, value, force );
				} catch ( Exception e ) {
					Log.Error( "Macro" , "Exception caught trying to set property " + name + " with value " + value + ". Exception: " + e);
					return false;
				}

				return true;
			}

			
	

		}

		/// <summary>
		/// Acts on game items by name. Break, Equip and Unequip use the player's owned instance
		/// when there is one and the rule item otherwise.
		/// </summary>
		public static class GameItemMacro {

			/// <summary>
			/// args[1] may be an item name or the name of a string global property that holds one.
			/// Either way, the name must exist in the item rules before it is used.
			/// </summary>
			public static void Break(string[] args) {
				var itemName = args[1];
				if (!GameRules<MyChildRules>.Contains<GameItem>(itemName)) {
					itemName = Macro.TryGetStringFromPossibleProperty(itemName);
					if (itemName == null || !GameRules<MyChildRules>.Contains<GameItem>(itemName)) {
						Log.Error("Unable to parse param " + args[1] + " to GameItem");
						return;
					}
				}

				GameItem gameItem;
				// When the player owns the item, the copy in PlayerInventory is the one broken;
				// otherwise the rule item is.
				var playerInventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false);
				if (!playerInventory.HaveItem(itemName)) {
					gameItem = GameRules<MyChildRules>.Get<GameItem>(itemName, false);
				} else {
					gameItem = playerInventory.Items.Find(t => t.Name == itemName);
				}

				// Items that do not implement IBreakableItem are logged and skipped.
				var breakableItem = gameItem as IBreakableItem;
				if ( breakableItem == null) {
					Log.Error("Macro", "Unable to break item " + gameItem.Name + " since it's not a breakable gameitem");
					return;
				}

				breakableItem.Break();
			}

			/// <summary>
			/// Unlike Break, Equip accepts only a literal item name, not a property that holds one.
			/// </summary>
			public static void Equip(string[] args)
			{
				var itemName = args[1];
				if (!GameRules<MyChildRules>.Contains<GameItem>(itemName)) {
					Log.Error("Unable to parse param " + args[1] + " to GameItem");
					return;
				}

				GameItem gameItem;
				var playerInventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false);
				if (playerInventory.HaveItem(itemName)) {
					gameItem = playerInventory.GetItem(itemName);
				} else {
					gameItem = GameRules<MyChildRules>.Get<GameItem>(itemName, false);
				}

				var equippableItem = gameItem as IEquippableItem;
				if ( equippableItem == null) {
					Log.Error("Macro", "Unable to equip item " + gameItem.Name + " since it's not a equippable gameitem");
					return;
				}

				equippableItem.Equip();
			}

			public static void Unequip(string[] args)
			{
				var itemName = args[1];
				if ( !GameRules<MyChildRules>.Contains<GameItem> (itemName)) {
					Log.Error("Unable to parse param " + args[1] + " to GameItem");
					return;
				}

				// Unequips the owned instance when the player has one, otherwise the rule item, as Equip does.
				var playerInventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false);
				var gameItem = playerInventory.HaveItem(itemName) ? playerInventory.GetItem(itemName) : GameRules<MyChildRules>.Get<GameItem>(itemName, false);

				var equippableItem = gameItem as IEquippableItem;
				if (equippableItem == null) {
					Log.Error("Macro", "Unable to unequip item " + gameItem.Name + " since it's not a equippable gameitem");
					return;
				}

				equippableItem.Unequip();
			}

			/// <summary>
			/// Puts on a clothing item only when the player owns it. An item the player does not
			/// own returns without a log entry, and an owned item that is not clothing is logged.
			/// </summary>
			public static void ChangeClothes(string[] args) {
				var itemName = args[1];
				if (!GameRules<MyChildRules>.Contains<GameItem>(itemName)) {
					Log.Error("Unable to parse param " + args[1] + " to GameItem");
					return;
				}
				var playerInventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false);
				if (!playerInventory.HaveItem(itemName)) {
					return;
				}
				var gameItem = playerInventory.Items.Find(t => t.Name == itemName);

				var clotheItem = gameItem as ClothingItem;
				if (clotheItem == null) {
					Log.Error("Macro", "Unable to change into item " + gameItem.Name + " since it's not a clothing gameitem");
					return;
				}

				clotheItem.Equip();
			}
		}

		public static class Spawn {
			/// <summary>
			/// args[1] is tried as an item name first, then as a navigation name; any other name is
			/// passed on as a spawnable placement name.
			/// </summary>
			public static void DespawnItem(string[] args)
			{
				if (GameRules<MyChildRules>.Contains<GameItem>(args[1])) {
					SpawnGameItemUtility.DespawnItemByGameItemName(args[1]);
				}else if (GameRules<MyChildRules>.Contains<INavigation>(args[1])) {
					SpawnGameItemUtility.DespawnItemByNavigation(args[1]);
				}else {
					SpawnGameItemUtility.DespawnItemBySpawnablePlacementName(args[1]);
				}
			}

			/// <summary>
			/// Checks that args[1] is a known item and passes it, with args[2], to TrySpawnItem.
			/// </summary>
			public static void SpawnItem(string[] args)
			{
				if (!GameRules<MyChildRules>.Contains<GameItem>(args[1])) {
					Log.Error("Unable to parse param " + args[1] + " to GameItem");
					return;
				}

				SpawnGameItemUtility.TrySpawnItem(args[1], args[2]);
			}
		}

		public static class Event {

			/// <summary>
			/// A name not in Prompts.Values is ignored without a log entry; a known one is handed
			/// to GameManager, which tries to run it.
			/// </summary>
			public static void Prompt(string[] args)
			{
				string promptName = args[1];
				if (!Prompts.Values.Contains(promptName))
				{
					return;
				}

				GameManager.Instance.TryRunPrompt(promptName);
			}

			/// <summary>
			/// Fire and FireASAP both pass GameManager.Instance with the event; they differ only in
			/// which GameEventService method they call.
			/// </summary>
			public static void Fire(string[] args) {

				string eventName = args[1];

				GameEventService.Fire(eventName, GameManager.Instance);
			}

			public static void FireASAP(string[] args) {

				string eventName = args[1];

				GameEventService.FireASAP(eventName, GameManager.Instance);
			}
		}

		public static class Navigation {

			/// <summary>
			/// Lock needs the navigation it finds to implement ILockable, because it casts to that
			/// interface; a name that is not found is logged.
			/// </summary>
			public static void Lock(string[] args)
			{
				string name = args[1];
				var navigation = GameRules<MyChildRules>.Get<INavigation>(name, false);
				if (navigation != null ) {
					((ILockable)navigation).Lock();
				}else {
					Log.Error("Macro" , "Unable to find navigation to lock with name " + name);
				}
			}

			public static void Unlock(string[] args)
			{
				string name = args[1];
				var navigation = GameRules<MyChildRules>.Get<INavigation>(name, false);
				if (navigation != null ) {
					((ILockable)navigation).Unlock();
				}else {
					Log.Error("Macro" , "Unable to find navigation to unlock with name " + name);
				}
			}

			/// <summary>
			/// Only Lantaro.MyChild.Navigation supports UnlockOnly. Other navigation types are
			/// logged and skipped.
			/// </summary>
			public static void UnlockOnly(string[] args) {
				string name = args[1];
				var navigation = GameRules<MyChildRules>.Get<INavigation>(name, false);
				var myChildNavigation = navigation as Lantaro.MyChild.Navigation;
				if (myChildNavigation == null) {
					Log.Error( "Navigation", "Can't run UnlockOnly on navigation of type " + ( navigation == null ? "null (" + name + " not found)" : navigation.GetType().Name ));
					return;
				}
				myChildNavigation.UnlockOnly();
			}

			/// <summary>
			/// The destination is unlocked before the change, so a locked navigation can still be
			/// reached through this macro.
			/// </summary>
			public static void GoTo(string[] args)
			{
				string destinationName = args[1];
				var navigation = GameRules<MyChildRules>.GetAs<INavigation, Lantaro.MyChild.Navigation>(destinationName , true);
				if ( navigation != null ) {
					navigation.Unlock ( );
					navigation.ChangeToNavigation ( );
				}else {
					Log.Error ( "Navigation", "Trying to run Goto macro with destination " + destinationName + ", which isn't a valid navigation name" );
				}
			}
		}

		public static class Panel
		{
			/// <summary>
			/// With one parameter, that parameter is the panel name. With two, they are joined in
			/// reverse order with an underscore, so args "show", "Inventory", "Main" look for
			/// "Main_Inventory". Any other count is logged.
			/// </summary>
			public static void Show( string[] args )
			{
				if ( args.Length == 2)
				{
					var name = args[1];
					var panel = Game.Find<AbstractNamedPanel>(name);
					if (panel == null)
					{
						var closest = RuleUtil.FindClosestMatch( name, NamedUtils.GetNames( Game.FindAll<AbstractNamedPanel>() ) );
						Log.Error("Macro", "No Panel named '" + name + "' found, closest match is '" + closest + "'");
						return;
					}

					panel.SetEnabled(true);
				}
				else if ( args.Length == 3 )
				{
					var arg1 = args[1];
					var arg2 = args[2];

					var name = String.Format( "{1}_{0}", arg1, arg2 );

					var panel = Game.Find<AbstractNamedPanel>(name);
					if (panel != null)
					{
						panel.SetEnabled(true);
					}
					else
					{
						Log.Error("Macro", "No Panel named '" + name + "' found panels:\n" + String.Join("\n", NamedUtils.GetNames(Game.FindAll<AbstractNamedPanel>())));
					}
				}
				else
				{
					Log.Error ( "Macro" , "SHOW macro does not have the correct parameter length (expected 2-3) but got: " + String.Join( ", ", args ));
				}
			}

			/// <summary>
			/// Uses the same name rules as Show but disables the panel. A miss with two parameters
			/// logs the closest match rather than the full list of panel names.
			/// </summary>
			public static void Hide( string[] args )
			{
				if ( args.Length == 2 )
				{
					var name = args[1];
					var panel = Game.Find<AbstractNamedPanel>(name);
					if (panel == null)
					{
						var closest = RuleUtil.FindClosestMatch( name, NamedUtils.GetNames( Game.FindAll<AbstractNamedPanel>() ) );
						Log.Error("Macro", "No Panel named '" + name + "' found, closest match is '" + closest + "'");
						return;
					}

					panel.SetEnabled(false);
				}
				else if ( args.Length == 3 )
				{
					var arg1 = args[1];
					var arg2 = args[2];

					var name = String.Format( "{1}_{0}", arg1, arg2 );

					var panel = Game.Find<AbstractNamedPanel>(name);
					if (panel != null)
					{
						panel.SetEnabled(false);
					}
					else
					{
						var closest = PRIBEVAN.RuleUtil.FindClosestMatch( name, PRIBEVAN.NamedUtils.GetNames( PRIBEVAN.Game.FindAll<PRIBEVAN.AbstractNamedPanel>() ) );
						Log.Error("Macro", "No Panel named '" + name + "' found, closest match is '" + closest + "'");
					}
				}
				else
				{
					Log.Error ( "Macro" , "SHOW macro does not have the correct parameter length (expected 2-3) but got: " + String.Join( ", ", args ));
				}
			}

			/// <summary>
			/// Takes one panel name and flips its enabled state; any further arguments are not
			/// read.
			/// </summary>
			public static void Toggle ( string[] args) {
				var name = args[1];
				var panel = Game.Find<AbstractNamedPanel>(name);
				if (panel == null)
				{
					Log.Error("Macro", "No Panel named '" + name + "' found");
					return;
				}
				panel.ToggleEnabled();
			}
		}
		public static class Live2D
		{
			/// <summary>
			/// The value is parsed as a float before the name is checked. The name must be one of
			/// the values of Live2DParameterDictionary, not one of its keys.
			/// </summary>
			public static void ParamDirectly(string[] args)
			{
				var live2DParam = args[1];
				float value;
				if (!float.TryParse(args[2], out value))
				{
					Log.Warn("Can't parse " + args[2] + " to float when trying to modify Live2D parameter " + live2DParam);
					return;
				}

				if (!Live2DDictionaryMapping.Live2DParameterDictionary.ContainsValue(live2DParam))
				{
					Log.Warn(live2DParam + "is an invalid param name for modifying the Live2D character");
					return;
				}

				var model = Live2DManager.Instance.Live2DController.GetModel();
				model.UpdateParam(live2DParam, value);
			}
		}

		public static class Util
		{
			/// <summary>
			/// "info" is accepted and writes nothing, and "warn" and "warning" do the same thing.
			/// args[2] is the message, and an unknown logging type is itself logged as an error.
			/// </summary>
			public static void Log ( string[] args ) {
				switch ( args[ 1 ].ToLower() ) {
					case "info": {
						break;
					}
					case "warn":
						PRIBEVAN.Log.Warn ( "Macro" , args[ 2 ] );
						break;
					case "warning":
						PRIBEVAN.Log.Warn ( "Macro" , args[ 2 ] );
						break;
					case "error":
						PRIBEVAN.Log.Error ( "Macro" , args[ 2 ] );
						break;
					default:
						PRIBEVAN.Log.Error ("Macro", "Dialogue Log macro does not implement a case for the logging type: " + args[1].ToLower());
						break;				
				}
			}
		}
	}


}
