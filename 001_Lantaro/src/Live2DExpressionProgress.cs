/*
 * Scrubs through a keyframed expression stored in a text asset, using a progress value to choose
 * which frame is shown. OnStart calls Initialize, which parses every line that begins with
 * "PARAM_" as name=v0,v1,… into one track per parameter. It then pads the shorter tracks with
 * their last value so that all tracks reach the length of the longest one. Each SetProgress
 * overload stores the progress and calls UpdateProgress, which writes every track's value at the
 * chosen frame to the model. UpdateProgress reads the parsed tracks, so it expects Initialize to
 * have run first.
 */
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN;
using UnityEngine;

public class Live2DExpressionProgress : AbstractPanel, IProgressController {
	[Range(0, 1)]
	[SerializeField] private float _targetPercentage;
	[Range(0, 1)]
	[SerializeField] private float _currentPercentage;
	[SerializeField] private int _startFrame;
	[SerializeField] private int _maxFrame;
	public TextAsset expression;
	public int index;
	private List<MotionKeyframeData> expressionData;
	private int prevIndex = -1;

	protected override void OnReset() {
		base.OnReset();
		_currentPercentage = 0;
		_targetPercentage = 1;
	}
	
	[ContextMenu("RunCalculation")]
	public void UpdateProgress() {
		if (Singleton<Live2DManager>.Instance == null || Singleton<Live2DManager>.Instance.Live2DController == null) { return; }
		LAppModel model = Singleton<Live2DManager>.Instance.Live2DController.GetModel();
		if (model == null) { return; }
		
		// Progress is scaled by the frame span and rounded; with _startFrame 0, _maxFrame 30 and
		// progress 0.5, index is 15, counted from each track's first value.
		index = Mathf.RoundToInt(_currentPercentage * (_maxFrame - _startFrame));
		if (index != prevIndex) {
			prevIndex = index;
		}
		for (int i = 0; i < expressionData.Count; i++) {
			// After padding all tracks have equal length, so this skip only applies when index
			// runs past the longest track.
			if (expressionData[i].frameData.Count <= index) { continue; }
			model.UpdateParam(expressionData[i].paramName, expressionData[i].frameData[index]);
		}
	}
	
	protected override void OnStart () {
		Initialize();
		base.OnStart();
	}

	private void Initialize() {
        TextAsset expr = expression;
        List<string> lines = new List<string>();

        string[] allLines = expr.text.Split('\n');
        foreach (string line in allLines) {
            if (line.StartsWith("PARAM_")) {
                lines.Add(line);
            }
        }
        
        expressionData = new List<MotionKeyframeData>();
        int maxFrame = 0;
        foreach (string paramLine in lines) {
            string[] split = paramLine.Split('=');
            // Lines that do not split into exactly one name and one value list are dropped.
            if (split.Length != 2) continue;
            
            MotionKeyframeData data = new MotionKeyframeData();
            data.paramName = split[0];
            
            string[] values = split[1].Split(',');
            // Invariant culture makes '.' the decimal separator whatever the system locale is, and
            // an entry that cannot be parsed throws, which aborts Initialize.
            float[] floatValues = System.Array.ConvertAll(values, v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture));
            maxFrame = Mathf.Max(maxFrame, values.Length);
            data.frameData = floatValues.ToList();
            
            expressionData.Add(data);
      }
      
      foreach (MotionKeyframeData data in expressionData) {
         int index = data.frameData.Count;
         // Padding example: a track with 3 values when maxFrame is 5 gets its last value appended
         // twice; Split always returns at least one element, so index - 1 is never negative here.
         if (index < maxFrame) {
            data.frameData.AddRange(Enumerable.Repeat(data.frameData[index - 1], maxFrame - index));
         }
      }
   }
	public float GetProgress() { return _currentPercentage; }
	public void SetProgress(float value) {
		_currentPercentage = value;
		UpdateProgress();
	}
	public void SetProgress(GameProperty floatProperty) {
		_currentPercentage = floatProperty.Get<float>();
		UpdateProgress();
	}
	public void SetProgress(IProgressController progression) {
		_currentPercentage = progression.GetProgress();
		UpdateProgress();
	}
	
	/// <summary>
	/// One parsed track, holding a parameter name and its value for each frame.
	/// </summary>
	public class MotionKeyframeData {
      public string paramName;
      public List<float> frameData;
	}
}
