/*
 * Plays one named audio event through AudioManager.Controller. The sound is placed on
 * _playOnObject, or on this GameObject when that is unset. It can start on game load, on enable,
 * or through Execute, and each option is checked on its own. Every route goes through PlayAudio,
 * which does nothing while the controller reports that audio is not ready.
 */
using UnityEngine; 
using PRIBEVAN;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace Audio 
{	
	public class AudioTrigger : ManagedBehaviour, IGameLoaded 
	{

		[SerializeField] 
		[FormerlySerializedAs("eventName")]
		private string _eventName;

		[Header("Optional")][Space]
		[SerializeField] 
		public bool _playOnLoad = false;

		[SerializeField]
		public bool _playOnEnable = false;

		[Tooltip("Play from the specified GameObject's transform")]
		[SerializeField] 
		[FormerlySerializedAs("theParentGameObject")]
		public GameObject _playOnObject;

		public string AudioEvent {
			get{ return _eventName; }
		}

		public float Size {
			get { return 2147483648f; }
		}
		
		protected override void OnGameLoaded()
		{
			if (_playOnLoad)
			{
				PlayAudio();
			}
		}

		public void OnEnable()
		{
			if (_playOnEnable) {
				PlayAudio ();
			}
		}

		public void Execute(params object[] args)
		{
			PlayAudio();
		}

		private void PlayAudio()
		{
			// A request made before audio is ready is dropped, not queued, so an OnEnable that
			// fires too early plays nothing.
			if(!AudioManager.Controller.IsAudioReady()) {
				return;
			}

			// The null check falls back to this component's own GameObject, so the field can be
			// left empty in the inspector.
			AudioManager.Controller.PlayAudioEventOnObject (_eventName, _playOnObject != null ? _playOnObject : gameObject); 
		}
	}
}
