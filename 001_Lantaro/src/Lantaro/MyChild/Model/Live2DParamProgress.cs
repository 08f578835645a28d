/*
 * Maps one progress value onto a list of Live2D model parameters, each moved linearly between its
 * own minimum and maximum. Each SetProgress overload stores the new value and then calls
 * UpdateProgress. UpdateProgress writes every listed parameter to the current model and then calls
 * model.Update once.
 */
using System;
using System.Collections.Generic;
using PRIBEVAN;
using UnityEngine;
namespace Lantaro.MyChild.Model {
	[Serializable]
	public class Live2DParamClass {
		[Live2DParameter] public string ID;
		public float minValue;
		public float maxValue;
	}
	
	public class Live2DParamProgress : AbstractPanel, IProgressController {
		[Range(0, 1)]
		[SerializeField] private float _targetPercentage;
		[Range(0, 1)]
		[SerializeField] private float _currentPercentage;
		[SerializeField] private List<Live2DParamClass> _live2DParams;

		protected override void OnReset() {
			base.OnReset();
			_currentPercentage = 0;
			_targetPercentage = 1;
		}
	
		[ContextMenu("RunCalculation")]
		public void UpdateProgress() {
			// If the manager, controller or model is missing, nothing is written, but the stored
			// progress is kept for the next call.
			if (Singleton<Live2DManager>.Instance == null || Singleton<Live2DManager>.Instance.Live2DController == null) { return; }
			LAppModel model = Singleton<Live2DManager>.Instance.Live2DController.GetModel();
			if (model == null) { return; }
			for (int i = 0; i < _live2DParams.Count; i++) {
				Live2DParamClass liveParam = _live2DParams[i];
				// Entries whose ID is not a key of Live2DParameterDictionary are skipped rather
				// than throwing.
				if (!Live2DDictionaryMapping.Live2DParameterDictionary.ContainsKey(liveParam.ID)) { continue; }
				// Linear mapping: with min -30, max 30 and progress 0.25 this gives -30 + 0.25 *
				// 60 = -15; the value is not clamped here, since Range only limits the inspector.
				float val = liveParam.minValue + _currentPercentage * (liveParam.maxValue - liveParam.minValue);
				model.UpdateParam(Live2DDictionaryMapping.Live2DParameterDictionary[liveParam.ID], val);
			}
			model.Update();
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
	}
}
