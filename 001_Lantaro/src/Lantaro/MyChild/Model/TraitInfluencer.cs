/*
 * Describes how a trait affects one character mode: an amount, a duration and an optional curve
 * asset loaded from Resources under Curves/. The curve is loaded in the constructor, by
 * PostProcess, or lazily by the Curve getter, and it is cached in _curve.
 */
using PRIBEVAN;
using UnityEngine;
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
    public struct TraitInfluencer
	{
		public const string CurveFolder = "Curves/";

		public TraitInfluencer(CharacterMode affectedState, int amount, float duration, string curveName)
		{
			State = affectedState;
			Amount = amount;
			Duration = duration;
			CurveName = curveName;
			_curve = LoadCurveByName(curveName);
		}

		[JsonProperty] public CharacterMode State { get; private set; }

		/// <returns> True if this TraitInfluencer names an animation curve</returns>
		public bool HasCurve()
		{
			return !string.IsNullOrEmpty(CurveName);
		}

		public static ScriptableCurve LoadCurveByName(string curveName)
		{
			if (string.IsNullOrEmpty(curveName))
				return null;
			var path = CurveFolder + curveName;
			// A missing asset logs an error and returns null.
			var curve = Resources.Load<ScriptableCurve>(path);

			Log.ErrorIf("Trait", curve == null, "Could not load curve from: " + path);
			return curve;
		}

		[JsonIgnore]
		public ScriptableCurve Curve
		{
			get
			{
				// A failed load leaves _curve null, so each later read tries to load again and
				// logs again.
				if (_curve != null)
					return _curve;

				_curve = LoadCurveByName(CurveName);
				return _curve;
			}

			private set => _curve = value;
		}

		[JsonProperty]
		public float Duration { get; private set; }

		[JsonProperty]
		public int Amount { get; private set; }

		[JsonProperty("Curve")]
		public string CurveName { get; private set; }

		[JsonIgnore]
		public bool IsZero => Amount == 0 || Duration == 0;

		internal void PostProcess()
		{
			if (!string.IsNullOrEmpty(CurveName))
			{
				var path = CurveFolder + CurveName;
				Curve = Resources.Load<ScriptableCurve>(path);
				Log.ErrorIf("Trait", _curve == null, "Could not load curve from: " + path);
			}
		}

		[JsonIgnore] ScriptableCurve _curve;
	}
}
