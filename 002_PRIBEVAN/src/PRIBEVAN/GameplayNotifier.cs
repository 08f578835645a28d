/*
 * Abstract gameplay base that fires hidden inspector events when it runs, completes or fails, and
 * gives subclasses SendMessage to route a typed message to recipients chosen by its serialized
 * dispatch settings. The base Gameplay handling runs first in Run, OnComplete and OnFail, and then
 * the matching UnityEvent fires. OnComplete and OnFail are sealed, so subclasses cannot skip those
 * events. SendMessage reads Mode on every call and sends to one of these: a global broadcast, the
 * objects of a named area, a single object, a tag group, this component's target, the player or
 * the world camera. A missing recipient is logged, not thrown.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace PRIBEVAN
{
    /// <summary>
    ///   Component base that can send out message events from gameplay assets.
    /// </summary>
    public abstract class GameplayNotifier : Gameplay
    {
        /// <summary>
        /// Unity saves the chosen member by its integer value, so inserting or reordering members
        /// changes what saved assets select. None is 0, the default for a new DispatchModeParams,
        /// and makes SendMessage return without sending.
        /// </summary>
        public enum DispatchMode
        {
            None = 0,

            Global,

            Tag,

            Area,

            Object,

            Player,

            Camera,

            Target,
        }

        /// <summary>
        /// SendMessage reads only the field that matches DispatchTo: DispatchOnTag for Tag,
        /// DispatchOnArea for Area and DispatchOnObject for Object. The other fields are ignored.
        /// </summary>
        [System.Serializable]
        public class DispatchModeParams
        {
            [SerializeField]
            public DispatchMode DispatchTo;

            [Tag]
            [SerializeField]
            public string       DispatchOnTag;

            [Area]
            [SerializeField]
            public string       DispatchOnArea;

            [SerializeField]
            public GameObject   DispatchOnObject;
        }
        
        /// <summary>
        /// Keeps the values that assets saved under the former field name.
        /// </summary>
        [FormerlySerializedAs("_messageDispatch")]
        [SerializeField]
        private DispatchModeParams _dispatchMessage;

        //INTERFACE EVENTS
        [HideInInspector]
        [SerializeField]
        private UnityEvent _onPlay;

        [HideInInspector]
        [SerializeField]
        private UnityEvent _onFail;

        [HideInInspector]
        [SerializeField]
        private UnityEvent _onComplete;

        /// <summary>
        /// Gives the settings an instance so Mode can read DispatchTo without a null check, even
        /// before Unity fills the field.
        /// </summary>
        public GameplayNotifier()
        {
            if (_dispatchMessage == null)
            {
                _dispatchMessage = new DispatchModeParams();
            }
        }

        public DispatchMode Mode { get { return _dispatchMessage.DispatchTo; } }
        

        #region Gameplay implementations

		/// <summary>
		/// The play event fires only after the base Run has returned.
		/// </summary>
		public override void Run()
		{
            base.Run();

			if (_onPlay != null)
			{
				_onPlay.Invoke();
			}
		}

		/// <summary>
		/// Sealed, so the completion event always follows the base handling and no subclass can
		/// bypass it.
		/// </summary>
		protected sealed override void OnComplete()
		{
		    base.OnComplete();

		    if (_onComplete != null)
		    {
		        _onComplete.Invoke();
		    }
        }

		protected sealed override void OnFail()
		{
            base.OnFail();

            if (_onFail != null)
		    {
		        _onFail.Invoke();
		    }
		}

        #endregion
        
        /// <summary>
        /// Each mode whose recipient is missing or invalid logs an error and sends nothing. For
        /// example, Mode Tag with DispatchOnTag set to "Untagged" fails IsValidSceneTag, logs and
        /// returns. The args are passed through unchanged to whichever dispatch call runs.
        /// </summary>
        protected void SendMessage<TMessage>(params object[] args)
            where TMessage : class, Events.IMessageDispatcher, new()
        {
            switch (Mode)
            {
                case (DispatchMode.None):
                    return;

                case (DispatchMode.Global):
                    this.Broadcast<TMessage>(args);
                    break;

                // The area name check, the lookup and empty-area handling are in DispatchToArea.
                case (DispatchMode.Area):
                    DispatchToArea<TMessage>(args);
                    break;

                case (DispatchMode.Object):
                    if (_dispatchMessage.DispatchOnObject == null)
                    {
                        Log.Error("Messenger", "Could not raise event ("+typeof(TMessage)+") on target object. Since the reference was null", gameObject);
                        return;
                    }

                    this.Dispatch<TMessage>(_dispatchMessage.DispatchOnObject, args);
                    break;

                case (DispatchMode.Tag):
                    if (!IsValidSceneTag(_dispatchMessage.DispatchOnTag))
                    {
                        Log.Error("Messenger", "Could not raise event (" + typeof(TMessage) +") on target objects, with invalid scene tag of value '" + _dispatchMessage.DispatchOnTag + "'." );
                        return;
                    }

                    this.DispatchToGroup<TMessage>(_dispatchMessage.DispatchOnTag, args);
                    break;

                // Requires this component to implement ITargetComponent and to have a non-null
                // target. The message goes to the GameObject of that target.
                case (DispatchMode.Target):
                    if (!(this is ITargetComponent) || ((ITargetComponent)this).TargetComponent == null)
                    {
                        Log.Error("Messenger", "Could not raise event ("+typeof(TMessage)+") on target object. Since the reference was null", gameObject);
                        return;
                    }

                    // The component and its target are checked above; the catch turns any other
                    // failure of the lookup into a logged error.
                    try
                    {
                        this.Dispatch<TMessage>(((ITargetComponent)this).TargetComponent.gameObject, args);
                    }
                    catch
                    {
                        Log.Error("Messenger", "Target does not exist on this component", gameObject);
                    }
                    break;

                case (DispatchMode.Player):
                    var playerObj = Game.PlayerObject;
                    if (playerObj != null)
                    {
                        this.Dispatch<TMessage>(playerObj, args);
                    }
                    else
                    {
                        // Logs whether the Game service exists, which tells an uninitialised
                        // service apart from a missing player.
                        Log.Error("Messenger", "Player Object does not exist in Game. Service initialised: " + Game.HasInstance());
                    }

                    break;

                case (DispatchMode.Camera):
                    var playerCam = Game.WorldCameraObject;
                    if (playerCam != null)
                    {
                        this.Dispatch<TMessage>(playerCam, args);
                    }
                    else
                    {
                        Log.Error("Messenger", "Camera Object does not exist in Game. Service initialised: " + Game.HasInstance());
                    }

                    break;

                default:
                    Log.Error("Messenger", "Message invoker's dispatch type was not implemented.");
                    break;
            }
        }

        /// <summary>
        /// Rejects empty strings and Unity's two built-in tags "Untagged" and "EditorOnly". Any
        /// other non-empty string passes, whether or not it is defined as a tag.
        /// </summary>
        public static bool IsValidSceneTag(string tag)
        {
            return !string.IsNullOrEmpty(tag) && tag != "Untagged" && tag != "EditorOnly";
        }

        /// <summary>
        /// Looks up the area by name through Game.Area and sends to every object it reports. A
        /// blank name or an unknown area logs an error, and an area with no objects returns
        /// silently.
        /// </summary>
        private void DispatchToArea<TMessage>(params object[] args) where TMessage : class, Events.IMessageDispatcher, new()
        {
            if (string.IsNullOrEmpty(_dispatchMessage.DispatchOnArea))
            {
                Log.Error("Could not raise event ("+typeof(TMessage)+") on target area. Since the area type name was null", null);
                return;
            }

            var area = Game.Area(_dispatchMessage.DispatchOnArea);
            if (area == null)
            {
                Log.ErrorIf("Game", area == null, "No area exists matching the name: '" + _dispatchMessage.DispatchOnArea + "'. Found " + Game.FindAll<AreaTrigger>().Length + " registered areas", gameObject);
                return;
            }

            var objects = area.GetObjects();
            if (objects.Count == 0)
            {
                return;
            }

            this.Dispatch<TMessage>(objects, args);
        }
    }
}
