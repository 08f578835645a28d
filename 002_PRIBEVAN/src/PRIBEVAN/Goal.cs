using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN.Commands;
using PRIBEVAN.Storage;
using PRIBEVAN.Utils;
using UnityEngine;
using Scene = UnityEngine.SceneManagement.Scene;

namespace PRIBEVAN
{
	/// <summary>
	/// This is a PRIBEVAN Goal proprietary class. When you need to change the Goal attached to
	/// a View, Activity or a Character you have two options: Override or Replace. If you are moving
	/// between views use Replace when you are progressing in the game. Use Override when you need a
	/// temporary goal to add to the execution queue, this will interrupt anything that is happening
	/// and allow you to insert a temporary behaviour (like showing a pop up of something, or going
	/// to a specific view that is not in the natural herarchy of things).
	/// 
	/// Goals are harder to implement than the others but add a great amount of flexibility and
	/// control in the flow of your program.
	/// 
	/// General information about how Goals work:
	///  - Goals w/ State Inactive when being Overrided by another Goal don't get aborted, no OnAbort is called, instead
	///  the Abort method is called.
	/// </summary>
	public sealed class Goal : IGoal
	{
		/// <summary>
		/// Finds the first goal that is named
		/// </summary>
		/// <param name="behaviour">Who is checking for goals</param>
		/// <param name="name">The name the goal should have</param>
		/// <returns>The goal that is named and found first, null if nonefound</returns>
		public static IGoal FindGoal(ManagedBehaviour behaviour, string name) {

			IGoal[] goals = behaviour.GetComponents<IGoal>();
			// Returns null for a behaviour with no goals, before any name match is tried.
			if (goals.IsNullOrEmpty()) return null;
			
			return goals.FindNamed(name);
		}
		
		/// <summary>
		/// Retrieves all goals from a behaviour
		/// </summary>
		/// <param name="behaviour">The behaviour</param>
		/// <returns>An array of IGoal from the behaviour, that might be zero lenghted</returns>
		public static IGoal[] FindAllGoals(ManagedBehaviour behaviour)
		{
			return behaviour.GetComponents<IGoal>();
		}

		public static IEnumerable<IGoal> FindAllGoalsOfCategory(ManagedBehaviour behaviour, string category)
		{
			IGoal[] goals = behaviour.GetComponents<IGoal>();
			// Evaluated lazily; the categories are checked when the caller enumerates, not when
			// this method is called.
			return goals.Where(goal => goal.IsInCategory(category));
		}

		public static bool IsInCategory(IGoal goal, string category)
		{
			// Throws NullReferenceException when the goal has no category set.
			return goal.Category.EqualsInvariant(category);
		}
		
		public bool IsInCategory(string category){
			return Category.EqualsInvariant(category);
		}
		
		/// <summary>
		/// The name of this goal is defined either in code or via GoalData property in the Editor
		/// (injected via serialized when the game is constructed).
		/// </summary>
		public string Name { get; set; }
		
		public string Category { get; set; }

		/// <summary>
		/// The state of this goal, which is always Inactive for this proxy class.
		/// </summary>
		[Newtonsoft.Json.JsonIgnore]
		public GoalState State{ get { return GoalState.Inactive; } }
		
		public void Run()
		{
			// Run always throws, so instances must never be queued for execution.
			throw new InvalidOperationException("You are running a proxy class");
		}

		public void PostProcess()
		{
			
		}

		public void PreProcess()
		{
			
		}

		public void Process()
		{
			
		}

		public void Override(IGoal byGoal)
		{
			// A proxy has nothing to interrupt, so like Run this always throws.
			throw new InvalidOperationException("You are overriding a proxy class");
		}

		public void Cancel()
		{
			throw new InvalidOperationException("You are cancelling a proxy class");
		}

		public void Paused()
		{
		}

		public void Resumed()
		{
		}
	}
}
