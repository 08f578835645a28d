/*
 * Registers a command that moves a GameObject back to a stored position. When this component's run
 * command is ResetToStartPosition, OnStart overwrites the serialized _position with the target's
 * position at that moment. The reset then returns the object there rather than to the Inspector
 * value.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// Extends Partner's GameObjectCommand.
    /// Used to set the position of a GameObject in the Scene
    /// </summary>
    public class GameObjectPositionCommand : AbstractCommandHandler
    {
        [Header("Command Params")]
        [Tooltip("The gameobject used by GameObject Commands (Uses the current GameObject unless specified)")]
        [SerializeField]
        private GameObject _gameObject;
        [SerializeField]
        private Vector3 _position;

        protected override void OnStart()
        {
            base.OnStart( );
            if (_runCommand == "GameObject/ResetToStartPosition")
            {
                GameObject target = _gameObject != null ? _gameObject : gameObject;
                _position = target.transform.position;
            }
        }

        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            var result = base.CreateCommandList();
            // Vector3 is a struct, so the command keeps a copy of _position as it is when this
            // list is built. The position captured in OnStart reaches the command only if the list
            // is built after OnStart.
            GameObject target = _gameObject != null ? _gameObject : gameObject;

            // Extended GameObject Commands
            result.Add("GameObject/ResetToStartPosition", new ResetGameObjectPositionCommand(target, _position));
            return result;
        }
    }
}
