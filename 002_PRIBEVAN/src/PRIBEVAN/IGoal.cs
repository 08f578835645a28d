using PRIBEVAN.Commands;
using PRIBEVAN.Storage;
using UnityEngine.EventSystems;
using Model;

namespace PRIBEVAN
{
    /// <summary>
    /// Goal data that is loaded but never saved.
    /// </summary>
    [DataModel(DataModelMode.DontSave)]
    public interface IGoal : IStorage, ICategory, ICommand, ICancelable, IPauseable
    {
        /// <summary>
        /// Current GoalState of the goal.
        /// </summary>
        GoalState State { get; }

        /// <summary>
        /// Hides the member of the same name from ICategory-based users only if called through
        /// IGoal.
        /// </summary>
        bool IsInCategory( string category );

        /// <summary>
        /// Replaces this goal's data with byGoal's; see GoalAggregationMode.Override.
        /// </summary>
        void Override( IGoal byGoal );
    }

    /// <summary>
    /// Goal has been completed.
    /// </summary>
    public interface IGoalCompleted : IEventSystemHandler
    {
        /// <summary>
        /// Receives the name of the goal that completed.
        /// </summary>
        void GoalCompleted( string goalName );
    }

    /// <summary>
    /// Goal has been completed with related target.
    /// </summary>
    public interface IGoalCompletedWithTarget : IEventSystemHandler
    {
        /// <summary>
        /// Receives the completed goal's name and the object it was completed on.
        /// </summary>
        void GoalCompletedWithTarget( string goalName, UnityEngine.GameObject target );
    }
}
