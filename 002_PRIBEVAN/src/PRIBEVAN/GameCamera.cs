/*
 * A managed behaviour wrapping a Unity Camera with a type category and a scene-unique name. It
 * registers itself with the game under GameCamera. Static helpers test the type, for use as
 * predicates when searching cameras.
 */
using UnityEngine;
using UnityEngine.UI;

using PRIBEVAN.Commands;

using PRIBEVAN.Storage;

namespace PRIBEVAN {
	public class GameCamera : ManagedBehaviour, INamed {

		/// <summary>
		/// May be left empty in the inspector, since OnAwake then fills it from this object.
		/// </summary>
		[SerializeField]
		private Camera _camera;

		public Camera Camera => _camera;


		/// <summary>
		/// Kept in sync with the game object's name, and unique within the scene.
		/// </summary>
		[UniquelyNamed(typeof(GameCamera), false, UniquelyNamedType.Scene, SynchWithGameObject = true)]
		[SerializeField]
		private string _name;


		[SerializeField]
		protected CameraType _type;
		public CameraType Type => _type;



		public bool IsType(CameraType type) {
			return _type == type;
		}

		public static bool IsWorldCamera(GameCamera camera) {
			return camera.Type == CameraType.World;
		}
		public static bool IsUICamera(GameCamera camera) {
			return camera.Type == CameraType.UI;
		}
		public static bool IsDialogueCamera(GameCamera camera) {
			return camera.Type == CameraType.UI;
		}
		public static bool IsParticlesCamera(GameCamera camera) {
			return camera.Type == CameraType.Particles;
		}
		public static bool IsImagesEffectsCamera(GameCamera camera) {
			return camera.Type == CameraType.ImageEffects;
		}


		public virtual string Name {
			get { return _name; }
			set {
				// A null or empty name is rejected with a logged error and the old name stays;
				// setting the same name changes nothing.
				if(string.IsNullOrEmpty(value)) {
					Log.Error("Trigger", "GameCamera's name of type '"+GetType()+"' can not be named to null. Otherwise 'Find By Name' will not work");
				} else if(value != _name) {
					_name = value;
				}
			}
		}

		//----------------------------------------------------------------------------//

		protected override void OnAwake() {
			base.OnAwake();
			// Falls back to a Camera on the same object, and stays null if there is none.
			if(_camera == null) _camera = GetComponent<Camera>();
		}

		/// <summary>
		/// Overrides with no body, so resetting leaves the camera, type and name unchanged.
		/// </summary>
		protected override void OnReset() {
		}

		protected override void OnRegister() {
			base.OnRegister();
			Game.Register<GameCamera>(this);
		}
	} // class
}
