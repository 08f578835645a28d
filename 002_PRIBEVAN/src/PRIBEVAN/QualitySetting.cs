/*
 * A rule type that exposes a language and a quality name as read-only strings.
 */
using PRIBEVAN.Commands;
using PRIBEVAN.Storage;
using PRIBEVAN.Utils;
using UnityEngine;

namespace PRIBEVAN
{
	public class QualitySetting : AbstractRule, IQualitySetting
	{
		/// <summary>
		/// Only code inside this class can assign it.
		/// </summary>
		public string Language { get; private set; }

		public string Quality { get; private set; }
	}
}
