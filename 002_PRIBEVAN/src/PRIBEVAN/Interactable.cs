using UnityEngine;
using PRIBEVAN.Commands;
using PRIBEVAN;

namespace PRIBEVAN
{
	/// <summary>
	/// Whenever the player is near a trigger and interacts with it, the code attached to the trigger's goal is run
	/// </summary>
	public class Interactable : AbstractHandler, IInteractable
	{
		/// <summary>
		/// e.g. MyIntroductionToJoelIsTrue - only interactable if property is set
		/// </summary>
		[GlobalProperty, SerializeField, MenuMethod("Refresh")]
		private string[] _whileTrue;
		
		public virtual bool IsInteractable(){
			
			// Length >= 0 is always true, so only the null check has an effect.
			if (_whileTrue != null && _whileTrue.Length >= 0){
				foreach(string s in _whileTrue){
					// Empty names and properties that do not exist are skipped, so they never
					// block interaction.
					if (string.IsNullOrEmpty(s) || !GlobalProperties.Contains(s)){
						continue;
					}
					// Any single property that exists and is false makes the object not
					// interactable.
					if(!GlobalProperties.Get<bool>(s)){
						return false;
					}
				}
			}
			
			return true;
		}
	}
}
