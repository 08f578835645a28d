/*
 * Bridges Unity pointer events to an InteractableHandler on the same object. A click or Run starts
 * the handler's interaction when it reports itself interactable, and pointer enter and exit
 * forward hover calls to it. Each action also fans out to the other AbstractViewInteraction
 * components found at start on this object and its children, so they can react through their
 * virtual hooks. The component subscribes to the handler's completion callback during awake, so
 * the handler reference must resolve by then.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace PRIBEVAN
{
    [RequireComponent(typeof(InteractableHandler))]
    public class AbstractViewInteraction : AbstractHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerClickHandler, IPointerUpHandler, ISelectHandler
    {
        [SerializeField]
        protected InteractableHandler _targetObject;

        [HideInInspector]
        [SerializeField]
        AbstractViewInteraction[] _children;

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
        }

        protected override void OnReset()
        {
            _targetObject = GetComponent<InteractableHandler>();
        }

        protected override void OnAwake()
        {
            // Keep an reference to target object
            if (_targetObject == null)
            {
                // Falls back to the handler on the same object when the serialized reference is
                // empty; RequireComponent keeps one there.
                _targetObject = GetComponent<InteractableHandler>();
            }

            Log.ErrorIf("UI", _targetObject == null, "Target object for view interaction is null", gameObject);

            if (_targetObject != null)
            {
                // Listen for when the target object has run its interaction, just incase we need to be told to do anything
                _targetObject.OnInteractionCompleted -= OnInteractionCompleted;
                // Removing before adding keeps a single subscription if this awake logic runs
                // again against the same handler.
                _targetObject.OnInteractionCompleted += OnInteractionCompleted;
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            _children = GetComponentsInChildren<AbstractViewInteraction>();
        }

        /// <summary>
        /// Children only get OnStartInteractation and their own handlers are not run, so the
        /// interaction starts once, through this component's handler.
        /// </summary>
        void StartInteraction()
        {
            if (_targetObject.IsInteractable())
            {
                _targetObject.Run();

                foreach (var item in _children)
                {
                    if (item != this)
                    {
                        item.OnStartInteractation();
                    }
                }
            }
        }

        public override void Run()
        {
            StartInteraction();
        }

        /// <summary>
        /// The passed object is ignored; both Run overloads lead to StartInteraction.
        /// </summary>
        public override void Run(GameObject gameObject)
        {
            Run();
        }

        protected virtual void OnStartInteractation()
        {

        }

        protected virtual void OnInteractionCompleted()
        {

        }

        protected virtual void OnHoverEnter()
        {
            _targetObject.OnHoverEnter(this);
        }

        protected virtual void OnHoverExit()
        {
            _targetObject.OnHoverExit(this);
        }

        /// <summary>
        /// Hover is gated on this component's handler, and each child's OnHoverEnter forwards to
        /// that child's own handler unless the child overrides it.
        /// </summary>
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (_targetObject.IsInteractable())
            {
                OnHoverEnter();

                foreach (var item in _children)
                {
                    if (item != this)
                        item.OnHoverEnter();
                }
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (_targetObject.IsInteractable())
            {
                OnHoverExit();

                foreach (var item in _children)
                {
                    if (item != this)
                        item.OnHoverExit();
                }
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            StartInteraction();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            
        }

        public void OnSelect(BaseEventData eventData)
        {
            
        }
    }
}
