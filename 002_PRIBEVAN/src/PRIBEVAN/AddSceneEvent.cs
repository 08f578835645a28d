/*
 * A game event that adds a named scene additively, loading it first if needed, then fires a
 * JSON-configured list of follow-up events.
 */
using PRIBEVAN.Events;

using Newtonsoft.Json;

namespace PRIBEVAN
{
	public class AddSceneEvent : GameEvent, IAddSceneEvent
	{
	#region Public Properties

		public string SceneName { get; set; }

		/// <summary>
		/// Filled from the JSON key "OnReady"; holds the names of events fired, in list order, once
		/// the scene is ready.
		/// </summary>
		[JsonProperty("OnReady")]
		private System.Collections.Generic.List<string> _onReady;
		public System.Collections.Generic.IEnumerable<string> OnReady { get { return _onReady; } }

	#endregion

	#region Protected Methods

		protected override void OnInitialise()
		{
			base.OnInitialise();

			if (_onReady == null)
			{
				_onReady = new System.Collections.Generic.List<string>();
			}

			if (string.IsNullOrEmpty(SceneName))
			{
				SceneName = Undefined;
			}
		}

		/// <summary>
		/// Fails when no scene name was given or the scene service has not finished loading.
		/// </summary>
		public override bool CanInvoke()
		{
			if (GameEvent.IsNullOrUndefined(SceneName))
			{
				Log.Error("Events", "AddSceneEvent '" + SceneName + "' was not specified in GameEvent: '" + this.Name + "'");
				return false;
			}

			if (!SceneService.Instance.IsLoaded)
			{
				Log.Error("Events", "AddSceneEvent '" + this.Name + "' could not load scene, because the service wasn't loaded yet.");
				return false;
			}

			return true;
		}

		protected override bool InvokeInternal()
		{
			if (!SceneService.IsSceneLoaded(SceneName))
			{
				// The coroutine runs on the invoking behaviour, so OnAddedSceneReady fires only
				// after loading completes; true is returned at once, meaning the load was started,
				// not finished.
				InvokingBehaviour.StartCoroutine(SceneService.LoadScene(SceneName, OnAddedSceneReady, UnityEngine.SceneManagement.LoadSceneMode.Additive));
			}
			else
			{
				OnAddedSceneReady(SceneName);
			}

			return true;
		}

		protected virtual void OnAddedSceneReady(string scene)
		{
			MessageManager.BroadcastStatic<SceneLoaded>(scene);
			
			foreach (var gameEventName in _onReady)
			{
				GameEventService.Fire(gameEventName, this.InvokingBehaviour);
			}
		}

	#endregion
	}
}
