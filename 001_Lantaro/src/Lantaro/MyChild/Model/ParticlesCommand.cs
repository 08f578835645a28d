/*
 * Command handler that exposes "ParticleSystem/Emit" and "ParticleSystem/Play" commands built from
 * its serialized settings, both sharing one particle system. The system can be swapped at runtime
 * for every particle command in the list. A UIParticleSystem on it can be given override colors.
 */
using System.Collections.Generic;
using PRIBEVAN;
using UnityEngine;
using PRIBEVAN.Commands;
using UnityEngine.UI.Extensions;

namespace Lantaro.MyChild.Model
{
	public class ParticlesCommand : AbstractCommandHandler
	{
		/// <summary>
		/// ParticleSystem emits at the system's origin, GameObject at the spawn object's position
		/// and MousePosition at the cursor.
		/// </summary>
		public enum ParticleTarget
		{
			ParticleSystem,
			GameObject,
			MousePosition
		}
		
		[Tooltip("The gameobject used by GameObject Commands (Uses the current GameObject unless specified)")]
		[SerializeField] private ParticleSystem _particleSystem;
		private UIParticleSystem _uiParticleSystem;
		[Tooltip("Where the particles will be spawned")]
		[SerializeField] private ParticleTarget _particleTarget;
        [Tooltip("If \"GameObject\" selected as option above, what object to get position from")]
        [SerializeField] private GameObject _gameobjectSpawnLocation;
        [Tooltip("How many particles should be emitted (if relevant)")]
        [SerializeField] private int _emitNumber;
        [Tooltip("Will base emit number from Particle system instead")]
        [SerializeField] private bool _emitBasedOnParticleSystem;

        protected override Dictionary<string, ICommand> CreateCommandList()
		{
			var commandList = base.CreateCommandList();
			// The commands capture the system when they are created, so a later change to
			// _particleSystem reaches them only through ForceReplaceCurrentParticleSystem.
			var particleTarget = _particleSystem;

			commandList.Add("ParticleSystem/Emit", new Model.EmitParticlesCommand(particleTarget, _particleTarget, 
				_gameobjectSpawnLocation, _emitNumber, _emitBasedOnParticleSystem));
			commandList.Add("ParticleSystem/Play", new Model.PlayParticlesCommand(particleTarget, _particleTarget, 
				_gameobjectSpawnLocation));
			return commandList;
		}

        public void ForceReplaceCurrentParticleSystem(ParticleSystem newParticleSystem)
        {
			_particleSystem = newParticleSystem;
			// Entries that are not particle commands, including any from the base list, are left
			// alone.
			foreach (var commandEntry in base.CommandList)
			{
				if (!(commandEntry.Value is Model.AbstractParticlesCommand))
					continue;

				var commandListItem = commandEntry.Value as Model.AbstractParticlesCommand;
				commandListItem.RefreshParticleSystem(newParticleSystem);
			}
         }

		public void ReplaceParticleColor(AbstractParticleColors particleColors)
		{
			// The component is looked up on every call, so it follows a replaced system.
			_uiParticleSystem = _particleSystem.gameObject.GetComponent<UIParticleSystem>();
			if (_uiParticleSystem == null)
			{
				Log.Error("GameItem", $"Unable to replace particle colors since there's no UIParticleSystem script found on particle system {_particleSystem.name}");
				return;
			}
			
			_uiParticleSystem.overrideColors = particleColors;
		}
	}
}
