/*
 * Attribute holding a base type, a match string and type exclusions, all set through named
 * arguments.
 */
using System;
using UnityEngine;

namespace PRIBEVAN
{
	public class TypeAttribute : BaseAttribute
	{
		public System.Type SubTypeOf;
		public string Matching;
		public ExcludeType ExcludeTypes;
	}
}
