/*
 * RuleAttribute subclass whose default constructor targets Live2DCharacter with
 * includeChildClasses true; the other takes any type, defaulting to false.
 */
using System;
using UnityEngine;
using PRIBEVAN;
using PRIBEVAN.Commands;

namespace Lantaro.MyChild
{
    public class Live2DCharacterAttribute : RuleAttribute
	{
		public Live2DCharacterAttribute() : base(typeof(Live2DCharacter), true)
		{
		}

		public Live2DCharacterAttribute(Type type, bool includeChildClasses = false) : base(type, includeChildClasses)
		{
		}
	}
}
