/*
 * Command handler offering enable, disable, toggle, pool and destroy for three target sets: one
 * GameObject (_gameObject or this handler's own), the serialized _gameObjects list, and the
 * children returned by GetChildren on this handler's GameObject. Run(GameObject) substitutes
 * _gameObject for the object passed in whenever it is set.
 */
using System.Collections.Generic;

using UnityEngine;

namespace PRIBEVAN.Commands
{
    public class GameObjectCommand : AbstractCommandHandler
    {
        [Header("Command Params")]
        [Tooltip("The gameobject used by GameObject Commands (Uses the current GameObject unless specified)")]
        [Context(UsedInContext = "GameObject")]
        [SerializeField]
        private GameObject _gameObject;

        [Tooltip("The list of gameobjects used by GameObject Commands")]
        [Context(UsedInContext = "GameObjects")]
        [SerializeField]
        private List<GameObject> _gameObjects;


        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            var LCommands = base.CreateCommandList();

            var LGameObject = _gameObject != null ? _gameObject : this.gameObject;
            LCommands.Add("GameObject/Enable", new EnableGameObjectCommand(LGameObject));
            LCommands.Add("GameObject/Disable", new DisableGameObjectCommand(LGameObject));
            LCommands.Add("GameObject/Toggle", new ToggleGameObjectCommand(LGameObject));
            LCommands.Add("GameObject/Pool", new PoolGameObjectCommand(LGameObject));
            LCommands.Add("GameObject/Destroy", new DestroyGameObjectCommand(LGameObject));

            // The five list commands share one reference to _gameObjects, so changes to the list
            // after this point are seen when they run.
            LCommands.Add("GameObjects/Enable", new EnableGameObjectsCommand(_gameObjects));
            LCommands.Add("GameObjects/Disable", new DisableGameObjectsCommand(_gameObjects));
            LCommands.Add("GameObjects/Toggle", new ToggleGameObjectsCommand(_gameObjects));
            LCommands.Add("GameObjects/Pool", new PoolGameObjectsCommand(_gameObjects));
            LCommands.Add("GameObjects/Destroy", new DestroyGameObjectsCommand(_gameObjects));

            // GetChildren is called once, when the list is built, and on this handler's
            // GameObject, not on _gameObject.
            var LChildren = gameObject.GetChildren();
            LCommands.Add("Children/Enable", new EnableGameObjectsCommand(LChildren));
            LCommands.Add("Children/Disable", new DisableGameObjectsCommand(LChildren));
            LCommands.Add("Children/Toggle", new ToggleGameObjectsCommand(LChildren));
            LCommands.Add("Children/Pool", new PoolGameObjectsCommand(LChildren));
            LCommands.Add("Children/Destroy", new DestroyGameObjectsCommand(LChildren));

            return LCommands;
        }

        public override void Run(GameObject gameObject)
        {
            // An assigned _gameObject overrides the caller's object, e.g. a caller passing some
            // other object still runs against _gameObject.
            if (_gameObject != null)
            {
                gameObject = _gameObject;
            }
            base.Run(gameObject);
        }
    }
}
