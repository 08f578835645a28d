/*
 * Command that activates the particle system's GameObject if needed and restarts the system.
 */
using UnityEngine;

using PRIBEVAN;
using PRIBEVAN.Commands;

namespace Lantaro.MyChild.Model
{
	public class PlayParticlesCommand : AbstractParticlesCommand
	{
		public PlayParticlesCommand(ParticleSystem target, ParticlesCommand.ParticleTarget particleTarget, GameObject targetSpawnObject) : base(target, particleTarget, targetSpawnObject)
		{
		}

		protected override void RunInternal()
		{
			if (!_targetSystem.gameObject.activeSelf)
			{
				_targetSystem.gameObject.SetActive(true);
			}
			
			// Stopping first makes a system that is already playing start emitting again, because
			// Play alone leaves a playing system unchanged.
			_targetSystem.Stop();
			_targetSystem.Play();
		}
	}
}
