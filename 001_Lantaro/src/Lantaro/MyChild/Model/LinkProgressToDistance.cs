using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild.Model {
	/// <summary>
	/// A controller that takes 2 objects - source and target - and computes the distance
	/// between the source and the target. The distance value is then used to update a
	/// progression system that is driven by an IProgressController.
	/// </summary>

	public class LinkProgressToDistance : ManagedBehaviour {
		/*Variables to be defined in the inspector*/
		[SerializeField] private ManagedBehaviour _progressComponent;
		IProgressController _progress;
		[SerializeField] private bool _invertValue;							// Invert the value? ((Default: 1-Input))
		[SerializeField] [Tooltip("What's the minimal distance before being clamped to 1")] private RectTransform _minDistance;		// Min distance marker
		float _minDistanceFloat;
		[SerializeField] [Tooltip("What's the minimal distance before being clamped to 0")] private RectTransform _maxDistance;		// Max distance marker
		float _maxDistanceFloat;

		[SerializeField] private GameObject sourceObject;					// What's our source object (usually the head)
		[SerializeField] private GameObject comparisonObject;				// What should we compare our value to (usually our hand)

		public Vector3 savedSourcePos, savedComparisonPos;
		public float savedDistance;
		/*Variables to be defined in the inspecftor end*/

		protected override void OnAwake() {
			_progress = _progressComponent as IProgressController;
			// Both thresholds are measured once, from the comparison object to each marker, using
			// positions at Awake. Moving the markers or the comparison object later does not
			// change them.
			_minDistanceFloat = Vector3.Distance(comparisonObject.transform.position, _minDistance.transform.position);
			_maxDistanceFloat = Vector3.Distance(comparisonObject.transform.position, _maxDistance.transform.position);
			base.OnAwake();			
		}

		/// <summary>
		/// Keeps the expression lock set while this component is active, so other code that reads
		/// the flag can hold off while distance drives the progress.
		/// </summary>
		private void OnEnable() {
			GlobalProperties.Set<bool>("Live2D/IsExpressionLocked", true);
		}

		private void OnDisable() {
			GlobalProperties.Set<bool>("Live2D/IsExpressionLocked", false);
		}

		void Update() {
			if (_progress == null) { return; }
			float distance = Vector3.Distance(sourceObject.transform.position, comparisonObject.transform.position);		// Distance between the objects
			// Distances outside the marker range are clamped to the nearest end, so progress
			// always stays within 0 to 1.
			float clampedDist = Mathf.Clamp(distance, _minDistanceFloat, _maxDistanceFloat);							// Clamped value - between min and max distance.
			// Example: min 100, max 300, distance 200 gives 1 - 100/200 = 0.5. A distance of 50
			// clamps to 100 and gives 1.
			float calcValue = 1 - ((clampedDist - _minDistanceFloat) / (_maxDistanceFloat - _minDistanceFloat));	// Reverse lerp: 1 at min distance, 0 at max distance.

			if (!_invertValue) {
				_progress.SetProgress(calcValue);
			} else {
				// When inverted, progress is 0 at the min marker and 1 at the max marker.
				_progress.SetProgress(1-calcValue);
			}
		}
	}
}
