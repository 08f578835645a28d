/*
 * Field-only PropertyAttribute that stores an EnumOrder value.
 */
using UnityEngine;

namespace PRIBEVAN
{
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class EnumAttribute : PropertyAttribute 
	{
		public EnumOrder Ordering;

		public EnumAttribute(EnumOrder ordering)
		{
			this.Ordering = ordering;
        }
	} 
}
