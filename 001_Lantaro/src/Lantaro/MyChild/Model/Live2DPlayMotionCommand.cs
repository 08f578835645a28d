/*
 * Command that starts a random Live2D motion by name with a priority of at least 3. It first logs
 * an error if the name is missing from the motion dictionary.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	public class Live2DPlayMotionCommand : AbstractCommand
	{

		private string _motionToPlay;
		private int _priority;

		public Live2DPlayMotionCommand(GameObject target, string motionToPlay, int priority) : base(target)
		{
			_motionToPlay = motionToPlay;
			_priority = priority;
			// Priorities below 3 are raised, so 1 becomes 3.
			if (_priority < 3)
			{
				_priority = 3;
			}
		}

		protected override void RunInternal()
		{
			Log.ErrorIf("Live2D", !Live2DDictionaryMapping.Live2DMotionDictionary.ContainsKey(_motionToPlay), $"Motion did not exist in the Motion list: '{_motionToPlay}'");

			var live2d = Singleton<Live2DManager>.Instance == null ? null : Singleton<Live2DManager>.Instance.Live2DController;

			// The camel-case helper inserts '_' into the name, and the result is upper-cased to
			// form the motion name.
			var actualAnimationName = StringExtensions.AddCharacterBeforeCamel(_motionToPlay, '_').ToUpperInvariant();
			
			// A missing manager or controller skips the motion silently, and the logged error does
			// not stop the run.
			if (live2d != null)
			{
				live2d.StartRandomMotion(actualAnimationName, _priority);
			}
		}
	}
}
