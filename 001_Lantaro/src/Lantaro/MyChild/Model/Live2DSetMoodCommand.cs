/*
 * Command that stores a mood name in the global "Mood" property.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	public class Live2DSetMoodCommand : AbstractCommand
	{
		private string _moodToPlay;

		public Live2DSetMoodCommand(GameObject target, string motionToPlay) : base(target)
		{
			_moodToPlay = motionToPlay;
		}

		protected override void RunInternal()
		{
			// An unknown mood only logs an error, and the value is still stored.
			Log.ErrorIf("Live2D", !Live2DDictionaryMapping.Live2DMoodDictionary.ContainsKey(_moodToPlay), $"Mood did not exist in the expression list: '{_moodToPlay}'");
			
			GlobalProperties.Set<string>("Mood", _moodToPlay);
		}
	}
}
