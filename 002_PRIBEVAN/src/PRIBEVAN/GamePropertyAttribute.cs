/*
 * Abstract rule attribute that optionally records a Type; the parameterless constructor leaves it
 * null.
 */
using System;

namespace PRIBEVAN
{
	public abstract class GamePropertyAttribute : RuleAttribute
	{
		public GamePropertyAttribute()
		{
		}

		public GamePropertyAttribute(Type type)
		{
			this.Type = type;
		}

		public virtual Type Type
		{
			get;
			private set;
		}
	}
}
