/*
 * Base component for commands placed on a GameObject; subclasses must supply Run and Name.
 */
using UnityEngine;
using PRIBEVAN.Storage;

namespace PRIBEVAN.Commands
{
    public abstract class CommandBehaviour : ManagedBehaviour, ICommand, INamed, IRun
    {
        public abstract void Run();

        public abstract string Name { get; set; }
    }
}
