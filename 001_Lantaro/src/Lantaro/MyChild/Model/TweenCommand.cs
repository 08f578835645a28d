/*
 * Starts every tween in TweensToFire and invokes all Commands each time a tween reports
 * completion, subject to CanRun. Several tweens can therefore run the commands several times.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using System.Collections.Generic;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	public class TweenCommand : AbstractHandler
	{
		public List<AbstractTween> TweensToFire;
		
		public override void Run()
		{
			foreach (var t in TweensToFire)
			{
				t.RunTween(TweenCompletedCallback);
			}
		}

		public override string Name { get; set; }

		private void TweenCompletedCallback()
		{
			if (!CanRun())
			{
				return;
			}

			foreach (var c in Commands)
			{
				InvokeCommand(c);
			}
		}


		public override bool HasPredefinedTarget()
		{
			return true;
		}

		/// <summary>
		/// The target object is ignored, which matches HasPredefinedTarget returning true.
		/// </summary>
		public override void Run(GameObject gameObject)
		{
			Run();
		}

	}
}
