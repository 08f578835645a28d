/*
 * Marks the root object of a scene. When playing, it waits for the scene service to report ready,
 * loads the scenes listed as dependencies, and raises a load-complete event with the scene name.
 * Load behaviours added through AddBehaviour change how dependencies load. With none,
 * SceneService.LoadScenes is used; otherwise LoadScenesBehaviour receives this root, and
 * OnSceneLoad runs each behaviour's coroutine in turn. In edit mode the component instead keeps
 * its stored scene name matched to the scene it lives in. The root registers itself with Game both
 * by type and by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;

using PRIBEVAN;
using PRIBEVAN.Storage;
using PRIBEVAN.Utils;

namespace PRIBEVAN.Scenes
{
    /// <summary>
    /// Serializable so the event can be wired up in the Inspector; the string carries the scene
    /// name.
    /// </summary>
    [Serializable]
    public class LoadComplete : UnityEvent<string>
    {

    }

    /// <summary>
    /// Runs in edit mode so that OnStart can sync the scene name in the editor.
    /// </summary>
    [ExecuteInEditMode()]
    public abstract class AbstractSceneRoot : ManagedBehaviour, ISceneLoadBehaviour, INamed
    {

        #region Properties
        [UniquelyNamed(typeof(AbstractSceneRoot), true, UniquelyNamedType.Scene)]
        [SerializeField]
        string _sceneName;

        [SerializeField]
        SceneType _type;

        [SerializeField]
        LoadComplete _onLoadComplete;

        [SerializeField]
        [Scene()]
        [FormerlySerializedAs("dependencies")]
        List<string> SceneDependency;

        [SerializeField]
        [Scene()]
        List<string> SceneAdjacency;

        /// <summary>
        /// Static, so all scene roots share one list, and each root's OnAwake replaces it with an
        /// empty one.
        /// </summary>
        static List<IPostProcessSceneBehaviour> _postProcessBehaviours;
        List<ISceneLoadBehaviour> _loadBehaviours;

        /// <summary>
        /// The setter ignores assignments; the name comes only from the serialized field.
        /// </summary>
        public string Name { get { return _sceneName; } set { } }

        public bool HasLoadBehaviours { get { return !_loadBehaviours.IsNullOrEmpty(); } }
        public bool HasPostProcessBehaviours { get { return !_postProcessBehaviours.IsNullOrEmpty(); } }

        public IEnumerable<string> Dependencies { get { return SceneDependency; } }
        public IEnumerable<string> Adjacencies { get { return SceneAdjacency; } }
        #endregion
        #region Properties
        public bool HasDependencies { get { return !SceneDependency.IsNullOrEmpty(); } }
        public bool HasAdjacencies { get { return !SceneAdjacency.IsNullOrEmpty(); } }
        public string SceneName { get { return _sceneName; } }
        #endregion

        public void AddSceneDependency(string sceneName)
        {
            SceneDependency.AddOrUpdate(sceneName);
        }

        #region Abstract Methods
        protected override void OnAwake()
        {
            base.OnAwake();
            // Each awake starts with empty behaviour lists.
            _loadBehaviours = new List<ISceneLoadBehaviour>();
            _postProcessBehaviours = new List<IPostProcessSceneBehaviour>();
        }

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
            Game.RegisterByName(this);
        }

        public void AddBehaviour(ISceneLoadBehaviour behaviour)
        {
            _loadBehaviours.AddOrUpdate(behaviour);
        }

        public void RegisterOnLoadComplete(UnityAction<string> callback)
        {
            // Removing first keeps a callback from being registered twice.
            _onLoadComplete.RemoveListener(callback);
            _onLoadComplete.AddListener(callback);
        }

        public void DeregisterOnLoadComplete(UnityAction<string> callback)
        {
            _onLoadComplete.RemoveListener(callback);
        }

        /// <summary>
        /// Because of Conditional, calls to this overload are removed from builds without
        /// UNITY_EDITOR defined, so post-process behaviours are collected only in the editor.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        public void AddBehaviour(IPostProcessSceneBehaviour behaviour)
        {
            _postProcessBehaviours.AddOrUpdate(behaviour);
        }
#endregion
        #region Overriden Methods
        protected override void OnStart()
        {
            // Geographic components may sit under a parent; any other type must be a root object,
            // or nothing further runs.
            if(gameObject.transform.parent != null && _type != SceneType.GeographicComponent)
            {
                Log.Error("Scene", "Scene root is not a root game object!", gameObject);
                return;
            }
            // In the editor outside play mode only the name sync happens, and dependencies never
            // load.
            if (!Application.isPlaying)
            {
                if(_sceneName != gameObject.scene.name)
                {
                    _sceneName = gameObject.scene.name;
                }
                return;
            }
            if (HasDependencies)
            {
                // A root with no dependencies never raises the load-complete event through this
                // path.
                StartCoroutine(LoadDependencies());
            }
        }

        protected override void OnReset()
        {
            if(string.IsNullOrEmpty(_sceneName))
            {
                _sceneName = gameObject.scene.name;
            }
            SceneAdjacency = new List<string>();
            SceneDependency = new List<string>();

            // Renames the game object to the scene name.
            name = _sceneName;

            Log.ErrorIf("Scene", gameObject.transform.parent == null, "Scene Root Component is not attached to a root object!");
        }
        #endregion


        public void ResetDependencies()
        {
            SceneDependency = new List<string>();
        }

        public IEnumerator LoadDependencies()
        {
            // Waits at most about 10001 frames for the service, then gives up without raising the
            // event.
            int counter = 0;
            while (!Singleton<SceneService>.Instance.IsLoaded)
            {
                if(counter > 10000)
                {
                    Log.Error("SCENES", "SceneService is not loading! Aborting...");
                    yield break;
                }
                counter++;
                yield return null;
            }

            // RunLoadScenes starts the loading coroutines without waiting for them, so the event
            // below is raised in the same frame.
            RunLoadScenes();

            _onLoadComplete?.Invoke(_sceneName);
        }

        /// <summary>
        /// Virtual so that subclasses can replace how dependencies are loaded.
        /// </summary>
        protected virtual void RunLoadScenes()
        {
            if (!HasLoadBehaviours)
            {
                StartCoroutine(SceneService.LoadScenes(Dependencies, mode: LoadSceneMode.Additive));
            }
            else
            {
                StartCoroutine(SceneService.LoadScenesBehaviour(Dependencies, this, mode: LoadSceneMode.Additive));
            }
        }

        public IEnumerator OnSceneLoad(string scenePath)
        {
            // Each behaviour's coroutine finishes before the next one starts, in the order the
            // behaviours were added.
            foreach(ISceneLoadBehaviour behaviour in _loadBehaviours)
            {
                yield return StartCoroutine(behaviour.OnSceneLoad(scenePath));
            }
        }
    }
}
