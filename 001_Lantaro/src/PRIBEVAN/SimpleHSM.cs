using System;
using System.Collections.Generic;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// A simple state machine whose states are the <see cref="ISimpleState{TState}"/> components found
    /// in this object's hierarchy (inactive ones included, since a state may switch its own object off
    /// when exited). One state is current at a time; states that also implement
    /// <see cref="ISimpleStateTransition{TState}"/> are told about the state they leave to or come from.
    /// </summary>
    public abstract class SimpleHSM<TState> : ManagedBehaviour
        where TState : struct, IConvertible, IFormattable
    {
        /// <summary>
        /// The current state; the serialized value is the state the machine starts in.
        /// </summary>
        [SerializeField] private TState _currentStateID;

        private List<ISimpleState<TState>> _states;

        /// <summary>
        /// Raised with the id of the state that has just been entered.
        /// </summary>
        public event Action<TState> OnEntered;

        /// <summary>
        /// Raised with the id of the state that has just been exited.
        /// </summary>
        public event Action<TState> OnExited;

        public TState CurrentStateID
        {
            get { return _currentStateID; }
        }

        public ISimpleState<TState> Current
        {
            get { return GetState<ISimpleState<TState>>(_currentStateID); }
        }

        public IEnumerable<ISimpleState<TState>> States
        {
            get
            {
                if (_states == null)
                {
                    _states = new List<ISimpleState<TState>>(GetComponentsInChildren<ISimpleState<TState>>(true));
                }
                return _states;
            }
        }

        /// <summary>
        /// The state with the given id, as T; null when there is none (or it is not a T).
        /// </summary>
        public T GetState<T>(TState stateID) where T : class, ISimpleState<TState>
        {
            foreach (var state in States)
            {
                if (EqualityComparer<TState>.Default.Equals(state.StateID, stateID))
                {
                    return state as T;
                }
            }
            return null;
        }

        /// <summary>
        /// Leaves the current state and enters the given one.
        /// </summary>
        public void SetState(TState stateID)
        {
            ISimpleState<TState> next = GetState<ISimpleState<TState>>(stateID);
            if (next == null)
            {
                Log.Error("State", GetType().Name + " has no state '" + stateID + "'", this);
                return;
            }

            ISimpleState<TState> last = Current;
            TState lastID = _currentStateID;
            if (last != null)
            {
                var lastTransition = last as ISimpleStateTransition<TState>;
                if (lastTransition != null) lastTransition.Exit(next);
                last.Exited();
            }

            _currentStateID = stateID;
            if (last != null && OnExited != null) OnExited(lastID);

            var nextTransition = next as ISimpleStateTransition<TState>;
            if (nextTransition != null) nextTransition.Enter(last);
            next.Entered();
            if (OnEntered != null) OnEntered(stateID);
        }
    }
}
