using System;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// A behaviour driven by one enum state, set in the inspector.
    /// </summary>
    public abstract class SimpleFSM<TState> : ManagedBehaviour where TState : struct, IConvertible, IFormattable
    {
        [SerializeField]
        private TState _state;

        public TState State
        {
            get { return _state; }
        }
    }
}
