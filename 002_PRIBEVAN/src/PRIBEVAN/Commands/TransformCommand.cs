/*
 * Supplies commands that copy one transform's world position, world rotation and local scale onto
 * another object. Snap moves a configured object. Triggerable/Snap moves the player when
 * _usePlayer is set; otherwise its base object is null at construction. Each inspector field is
 * tagged with the command context it applies to.
 */
using UnityEngine;

namespace PRIBEVAN.Commands {
	public class TransformCommand : AbstractCommandHandler {

		/// <summary>
		/// Not used in the Triggerable context, where the player flag picks the object instead.
		/// </summary>
		[Context(UsedInContext = "!Triggerable")]
		[SerializeField]
		private GameObject _gameObject;

		[Context(UsedInContext = "Triggerable")]
		[SerializeField]
		private bool _usePlayer;

		/// <summary>
		/// Required in every context, since both commands read from it.
		/// </summary>
		[Context(RequiredInContext = ".")]
		[SerializeField]
		private Transform _targetTransform;

//----------------------------------------------------------------------------//

		protected override System.Collections.Generic.Dictionary<string, ICommand> CreateCommandList() {
			var list = base.CreateCommandList();
			list.Add("Snap", new SnapTransform(
				_gameObject,
				_targetTransform
			));
			// A null object goes to the base here, so the object to move is not fixed at build
			// time.
			list.Add("Triggerable/Snap", new SnapTransformTriggerable (
				_targetTransform,
				_usePlayer
			));
			return list;
		}

	} // class


	// Snap other objects transforms instantly to this objects
	public class SnapTransform : AbstractCommand {

		private Transform _targetTransform;

		public SnapTransform(GameObject moveGameObject, Transform targetTransform) : base(moveGameObject) {
			_targetTransform = targetTransform;
		}

		/// <summary>
		/// Copying localScale rather than world scale only gives the same visible size when both
		/// objects sit under equally scaled parents.
		/// </summary>
		protected override void RunInternal() {
			var transform = gameObject.transform;
			transform.position = _targetTransform.position;
			transform.rotation = _targetTransform.rotation;
			transform.localScale = _targetTransform.localScale;

		}

	} // class


	public class SnapTransformTriggerable : AbstractTriggerableCommand {

		private Transform _targetTransform;
		private bool _usePlayer;

		/// <summary>
		/// Leaves _usePlayer false, so the object to move must come from elsewhere.
		/// </summary>
		public SnapTransformTriggerable(Transform targetTransform) : base(null) {
			_targetTransform = targetTransform;
		}

		public SnapTransformTriggerable(Transform targetTransform, bool usePlayer) : base(null) {
			_targetTransform = targetTransform;
			_usePlayer = usePlayer;
		}

		protected override void RunInternal() {

			// Overwrites gameObject on every run, so a player replaced between runs is picked up.
			if(_usePlayer) gameObject = PRIBEVAN.Game.PlayerObject;

			var transform = gameObject.transform;
			transform.position = _targetTransform.position;
			transform.rotation = _targetTransform.rotation;
			transform.localScale = _targetTransform.localScale;

		}

	} // class


} // namespace
