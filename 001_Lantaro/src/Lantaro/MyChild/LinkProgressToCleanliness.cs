/*
 * Drives a progress controller from the child's cleanliness value. When the game loads, it checks
 * that the serialized component implements IProgressController. It then registers for changes to
 * three cleanliness properties and recomputes once straight away. Each recompute may fire
 * OnMaxValue or OnMinValue, then passes a value shifted by offset and scaled by maxValue to the
 * controller.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
	public class LinkProgressToCleanliness : ManagedBehaviour
	{
		[SerializeField]
		private ManagedBehaviour _progressComponent;

		[SerializeField]
		private bool _invertValue;

		[SerializeField]
		private float offset;

		[SerializeField]
		private float maxValue = 1f;

		public UnityEvent OnMaxValue;

		public UnityEvent OnMinValue;

		private IProgressController _progress;

		private bool _isValid;

		private GameProperty _property;

		private void PropertyUpdated(GameProperty property)
		{
			CalculateValue();
		}

		protected override void OnGameLoaded()
		{
			if (_progressComponent == null)
			{
				Log.Error("Utils", "Progress component was not specified", base.gameObject);
				// Disabling here leaves _progress null and registers no callbacks, so
				// CalculateValue is never reached for a misconfigured component.
				base.enabled = false;
			}
			else if (!(_progressComponent is IProgressController))
			{
				Log.Error("Utils", "Specified Progress component did not implement the IProgress interface", base.gameObject);
				base.enabled = false;
			}
			else
			{
				_progress = (IProgressController)_progressComponent;
				GlobalProperties.Register("CleanlinessBody", PropertyUpdated);
				GlobalProperties.Register("CleanlinessFace", PropertyUpdated);
				GlobalProperties.Register("CleanlinessClothes", PropertyUpdated);
				CalculateValue();
				_isValid = true;
			}
		}

		private void CalculateValue()
		{
			float val = MyChildProperty.Cleanliness;
			val = Mathf.Clamp(0f, val, 1f);
			if (_invertValue)
			{
				val = 1f - val;
			}
			// The 0.99 and 0.01 bands give a small tolerance. The events fire on every recompute
			// that lands in a band, not only when the value first enters it.
			if (val >= 0.99f)
			{
				if (OnMaxValue != null)
				{
					OnMaxValue.Invoke();
				}
			}
			else if (val <= 0.01f && OnMinValue != null)
			{
				OnMinValue.Invoke();
			}
			val = Mathf.Clamp(0f, val - offset, 1f);
			val *= 1f / (1f - offset);
			val *= maxValue;
			_progress.SetProgress(val);
			_progress.SetProgress(val);
		}
	}
}
