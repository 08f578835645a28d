/*
 * Adds enable, disable, toggle, pool and destroy commands to the command table built by the base
 * handler. All five act on one target: the serialized object if one is set, otherwise the object
 * this component sits on. The target is chosen each time the list is built.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// Extends Partner's GameObjectCommand
    /// </summary>
    public class GameObjectExtendedCommand : AbstractToggleableCommandHandler
    {
        [Header("Command Params")]
        [Tooltip("The gameobject used by GameObject Commands (Uses the current GameObject unless specified)")]
        [SerializeField]
        private GameObject _gameObject;

        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            // Dictionary.Add throws if the base list already holds one of these keys, so the
            // command names must stay distinct from the base handler's.
            var result = base.CreateCommandList( );
            GameObject target = _gameObject != null ? _gameObject : gameObject;

            // Extended GameObject Commands
            result.Add("GameObject/Enable", new EnableGameObjectCommand(target));
            result.Add("GameObject/Disable", new DisableGameObjectCommand(target));
            result.Add("GameObject/Toggle", new ToggleGameObjectCommand(target));
            result.Add("GameObject/Pool", new PoolGameObjectCommand(target));
            result.Add( "GameObject/Destroy", new DestroyGameObjectCommand( target ) );
            return result;
        }
    }
}
