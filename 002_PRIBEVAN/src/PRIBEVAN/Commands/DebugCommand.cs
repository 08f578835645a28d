/*
 * Command handler that offers three logging commands, keyed Info, Warning and Error, each built
 * with this handler's GameObject and its serialized message. The message string is passed in when
 * CreateCommandList runs, so each command keeps the value _message had at that moment.
 */
using UnityEngine;

using System.Collections.Generic;

namespace PRIBEVAN.Commands
{
    public class DebugCommand : AbstractCommandHandler
    {
        [SerializeField]
        private string _message;

        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            // The base list comes first, and Dictionary.Add throws if one of these keys is already
            // in it.
            Dictionary<string, ICommand> LCommands = base.CreateCommandList();
            LCommands.Add("Info", new LogInfo(this.gameObject, _message));
            LCommands.Add("Warning", new LogWarning(this.gameObject, _message));
            LCommands.Add("Error", new LogError(this.gameObject, _message));

            return LCommands;
        }
    }

    public class LogInfo : AbstractCommand
    {
        [SerializeField]
        private string _message;

        public LogInfo(GameObject gameObject, string message) : base(gameObject)
        {
            _message = message;
        }

        protected override void RunInternal()
        {
        }
    }

    public class LogWarning : AbstractCommand
    {
        [SerializeField]
        private string _message;

        public LogWarning(GameObject gameObject, string message) : base(gameObject)
        {
            _message = message;
        }

        protected override void RunInternal()
        {
            // The GameObject is passed as log context with the message.
            Log.Warn(_message, this.gameObject);
        }
    }

    public class LogError : AbstractCommand
    {
        [SerializeField]
        private string _message;

        public LogError(GameObject gameObject, string message) : base(gameObject)
        {
            _message = message;
        }

        protected override void RunInternal()
        {
            Log.Error(_message, this.gameObject);
        }
    }
}
