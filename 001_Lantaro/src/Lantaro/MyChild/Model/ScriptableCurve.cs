/*
 * An asset that pairs a name with an AnimationCurve, sampled over progress from 0 to 1.
 */
using PRIBEVAN;
using UnityEngine;
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
	public class ScriptableCurve : UnityEngine.ScriptableObject, PRIBEVAN.Storage.INamed
	{
		[SerializeField] private string _name;
		[SerializeField] private AnimationCurve _curve;

		[JsonIgnore]
		public string Name
		{
			get => _name;

			set
			{
				// Renaming throws while the game is playing; only edit time may change the name.
				if (UnityEngine.Application.isPlaying)
					throw new System.InvalidOperationException("Can't rename this object at runtime");
				_name = value;
			}
		}

		[JsonIgnore]
		internal AnimationCurve Curve => _curve;

		public float Evaluate(float progress)
		{
			// Out-of-range progress such as 1.2 is logged and yields 0 instead of a curve sample.
			if (progress < 0 || progress > 1)
			{
				Log.Error("Curve", "Curve '" + Name + "' failed to evaluate, since Progress was invalid: " + progress);
				return 0;
			}

			return Curve.Evaluate(progress);
		}
	}
}
