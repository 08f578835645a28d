/*
 * Command that asks the GameManager singleton to try running a prompt named at construction.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	public class RunPromptCommand : AbstractCommand
	{
		private readonly GameObject _targetObject;
		private readonly string _promptToRun;
		public RunPromptCommand (GameObject target, string promptToRun) : base(target)
		{
			_targetObject = target;
			_promptToRun = promptToRun;
		}
		
		protected override void RunInternal()
		{
			// The singleton is fetched on each run.
			Singleton<GameManager>.Instance.TryRunPrompt(_promptToRun);
		}
	}
}
