/*
 * Emits particles from a particle system, activating its GameObject first. The ParticleTarget
 * setting picks the emit position. The count is either a fixed number or taken from the system's
 * first emission burst.
 */
using UnityEngine;
using PRIBEVAN;
using PRIBEVAN.Commands;

namespace Lantaro.MyChild.Model
{
	public class EmitParticlesCommand : AbstractParticlesCommand
	{

		private int _emitNumber;
		private bool _emitBasedOnParticleSystem;

		public EmitParticlesCommand(ParticleSystem target, ParticlesCommand.ParticleTarget particleTarget, GameObject targetSpawnObject, int emitNumber, bool emitBasedOnParticleSystem) : base(target, particleTarget, targetSpawnObject)
		{
			_emitNumber = emitNumber;
			_emitBasedOnParticleSystem = emitBasedOnParticleSystem;
		}

		protected override void RunInternal()
		{
			if (!_targetSystem.gameObject.activeSelf)
			{
				_targetSystem.gameObject.SetActive(true);
			}
			
			var emitParams = new ParticleSystem.EmitParams();
			// This makes Emit add the shape module's spawn offset to the position set below.
			emitParams.applyShapeToPosition = true;
			if (_particleTarget == ParticlesCommand.ParticleTarget.ParticleSystem)
			{
				// The system's own position in its local space, which is the local origin.
				emitParams.position = _targetSystem.transform.InverseTransformPoint(_targetSystem.transform.position);
			}
			else if (_particleTarget == ParticlesCommand.ParticleTarget.GameObject && _targetSpawnObject != null)
			{
				emitParams.position = _targetSystem.transform.InverseTransformPoint(_targetSpawnObject.transform.position);
			}
			else if (_particleTarget == ParticlesCommand.ParticleTarget.MousePosition)
			{
				// Input.mousePosition is in screen pixels and is treated here as a world point.
				emitParams.position = _targetSystem.transform.InverseTransformPoint(Input.mousePosition);
			}

			if (_emitBasedOnParticleSystem)
			{
				var emission = _targetSystem.emission;
				if (emission.burstCount == 0)
				{
					_targetSystem.Emit(emitParams, _emitNumber);
					return;
				}

				var bursts = new ParticleSystem.Burst[emission.burstCount];
				emission.GetBursts(bursts);
				// Random.Range with ints excludes the max, so a burst with min 2 and max 5 emits
				// 2, 3 or 4. Only the first burst is read.
				var particleCount = Random.Range((int) bursts[0].minCount, (int) bursts[0].maxCount);
				_targetSystem.Emit(emitParams, particleCount);
				return;
			}

			_targetSystem.Emit(emitParams, _emitNumber);
		}
	}
}
