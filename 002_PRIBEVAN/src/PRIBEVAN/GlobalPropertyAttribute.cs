/*
 * Concrete GamePropertyAttribute that only forwards an optional Type to its base.
 */
using System;
using UnityEngine;

namespace PRIBEVAN
{
	public class GlobalPropertyAttribute : GamePropertyAttribute
	{
		public GlobalPropertyAttribute()
			: base()
		{

		}

		public GlobalPropertyAttribute(Type type)
			: base(type)
		{

		}
	}
}
