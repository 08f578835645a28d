/*
 * Command that quits the application through Unity's Application.Quit when run.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	public class ApplicationQuitCommand : AbstractCommand
	{
		private readonly GameObject _targetObject;

		public ApplicationQuitCommand (GameObject target) : base(target)
		{
			_targetObject = target;
		}
		
		protected override void RunInternal()
		{
			// In the editor Application.Quit does nothing.
			Application.Quit();
		}
	}
}
