/*
 * Base for particle commands: holds the target particle system, where particles go and an optional
 * spawn object, and lets the owning handler swap the system after construction.
 */
using UnityEngine;

using PRIBEVAN;
using PRIBEVAN.Commands;

namespace Lantaro.MyChild.Model
{
	public abstract class AbstractParticlesCommand : AbstractCommand
	{
		protected ParticlesCommand.ParticleTarget _particleTarget;
		protected ParticleSystem _targetSystem;
		protected GameObject _targetSpawnObject;

		/// <summary>
		/// Hands the base a null GameObject, since the particle system is the real target.
		/// </summary>
		protected AbstractParticlesCommand(ParticleSystem target, ParticlesCommand.ParticleTarget particleTarget, GameObject targetSpawnObject) : base(null)
		{
			_targetSystem = target;
			_particleTarget = particleTarget;
			_targetSpawnObject = targetSpawnObject;
		}

		public void RefreshParticleSystem(ParticleSystem newParticleSystem)
		{
			_targetSystem = newParticleSystem;
		}
	}
}
