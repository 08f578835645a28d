/*
 * Base MonoBehaviour with empty virtual hooks for Unity's Start and Awake and for the game-loaded,
 * pause, resume, copy and select callbacks. Subclasses override only the hooks they need.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace PRIBEVAN
{
    public abstract class AbstractBehaviour : MonoBehaviour, IGameLoaded, IPauseable, ICopied, ISelected
    {
        /// <summary>
        /// Start and Awake are protected virtual, so subclasses should override them rather than
        /// declare new ones.
        /// </summary>
        protected virtual void Start()
        {
        }

        protected virtual void OnStartInternal()
        {
        }

        protected virtual void Awake()
        {
           
        }

        public virtual void GameLoaded()
        {
        }

        public virtual void Copied()
        {
        }

        public virtual void Selected()
        {
        }

        public virtual void Paused()
        {
        }

        public virtual void Resumed()
        {
        }
    }
}
