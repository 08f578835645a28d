/*
 * Concrete GamePropertyAttribute that only forwards an optional Type to its base.
 */
using System;

namespace PRIBEVAN
{
	public class InternalPropertyAttribute : GamePropertyAttribute
	{
		public InternalPropertyAttribute()
			: base()
		{
		}

		public InternalPropertyAttribute(Type type)
			: base(type)
		{
		}
	}
}
