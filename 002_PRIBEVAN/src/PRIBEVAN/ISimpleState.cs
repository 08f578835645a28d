using System;

namespace PRIBEVAN
{
    /// <summary>
    /// A simple state framework which can be used in tandem with a <see cref="StateMachine{TState}"/>.
    /// The state does not need to implement this, but can just to allow a registered transition to be bound to this.
    /// If this is not being used then <see cref="ISimpleStateTransition{TState}"/> will have to be bound manually and not
    /// automatically.  
    /// </summary>
    public interface ISimpleStateTransition< TState > : IEquatable< TState >
        where TState : struct, IConvertible, IFormattable
    {
        /// <summary>
        /// Called on entering a state, with the state that came before.
        /// </summary>
        void Enter( ISimpleState< TState > last );
        /// <summary>
        /// Called on leaving a state, with the state that comes next.
        /// </summary>
        void Exit( ISimpleState< TState > next );
    }

    /// <summary>
    /// A simple state framework which can be used in tandem with a <see cref="StateMachine{TState}"/>.
    /// The state does not need to implement this, but can just to allow a registered transition to be bound to this.
    /// If this is not being used then <see cref="ISimpleStateTransition{TState}"/> will have to be bound manually and not
    /// automatically.
    /// </summary>
    public interface ISimpleState< TState > : IEquatable< TState >
        where TState : struct, IConvertible, IFormattable
    {
        /// <summary>
        /// The enum value that identifies this state.
        /// </summary>
        TState StateID { get; }

        /// <summary>
        /// Called when the state has been entered.
        /// </summary>
        void Entered();

        /// <summary>
        /// Called on each update while the state is active.
        /// </summary>
        void UpdateState();

        /// <summary>
        /// Called when the state has been exited.
        /// </summary>
        void Exited();
    }
}
