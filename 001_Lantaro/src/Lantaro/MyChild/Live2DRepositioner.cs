/*
 * Moves a Live2D view between UI panels so that it sits in the panel matching the current place
 * and the child's away state. Scene changes, navigation and changes to the ChildAwayState property
 * all call FindPanel. FindPanel either switches at once or, while the game is loading, hands the
 * work to a coroutine on GameManager. A switch hides the old panel and fires its detached event,
 * then applies the new panel's visibility, antialiasing, body and pose settings. It then reparents
 * this transform under the new panel, records ChildLocation and fires the attached event. When no
 * panel matches, the view returns to the fallback panel.
 */
using Audio;
using PRIBEVAN;
using PRIBEVAN.Utils;
using Partner.Live2D;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
	public class Live2DRepositioner : AbstractPanel, IChangedScreen
	{
		/// <summary>
		/// Records which trigger last asked for a reposition. It is set after the switch has run or
		/// been scheduled.
		/// </summary>
		[SerializeField]
		private RepositionFrom _repositionedFrom;
		private bool _root;
		[Path("Scenes", "unity", PathType.Scenes), SerializeField]
		private string _parentedToScene;
		[SerializeField]
		private Live2DPanel _currentLive2DPanel;
		[SerializeField]
		private Live2DPanel _fallbackLive2DPanel;
		[Space, SerializeField, AudioEvent]
		private string _audioChildMove;
		/// <summary>
		/// Set while a search is running, so that a later FindPanel call can stop the pending
		/// coroutine first.
		/// </summary>
		private bool _isFindingPanel;
		private Coroutine _findPanelRoutine;

		public enum RepositionFrom
		{
			None,
			GameEvent,
			Navigation,
			AwayState
		}

		public Live2DPanel CurrentLive2DPanel
		{
			get
			{
				return _currentLive2DPanel;
			}
		}

		private string CurrentSceneName
		{
			get
			{
				return GlobalProperties.Instance["Place"].Get<string>();
			}
		}

		protected override void OnStart()
		{
			base.OnStart();

			Game.Register(this, false);
		}

		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();
			GlobalProperties.Register("ChildAwayState", new UnityAction<GameProperty>(this.OnChildAwayStateChange));
		}

		private void OnPostSceneChange()
		{
			FindPanel(RepositionFrom.GameEvent);
		}

		public void OnChildAwayStateChange(GameProperty property)
		{
			AwayState state = property.Get<AwayState>();

			FindPanel(RepositionFrom.AwayState);
		}

		public void ChangedScreen(string sceneName)
		{
			Log.ErrorIf("Live2D", (!string.Equals(CurrentSceneName, sceneName)), string.Format("Scene name '{0}' is not saved to property, since saved value is: {1}", sceneName, CurrentSceneName), gameObject);

			FindPanel(RepositionFrom.Navigation);
		}

		public void DisconnectLive2DFromCurrentPanel()
		{
			RunDeattachedEventAndHidePanel(_currentLive2DPanel);
			ReparentLive2DToPanel(_fallbackLive2DPanel);
			_currentLive2DPanel = null;
		}

		public void FindPanel(RepositionFrom reposition)
		{
			// Cancels an older deferred search so that only the latest request switches panels.
			if(_isFindingPanel && _findPanelRoutine != null)
			{
				GameManager.Instance.StopCoroutine(_findPanelRoutine);
			}

			// Deferred only when the game is not ready and the service pulse has not finished;
			// either one alone allows an immediate switch.
			if(!Game.IsReady() && !ServiceManager.Instance.FinishedPulse)
			{
				_findPanelRoutine = GameManager.Instance.StartCoroutine(WaitForGameReadyToFindPanel());
			}
			else
			{
				FindAndSwitchPanel();
			}

			_repositionedFrom = reposition;
		}

		private IEnumerator WaitForGameReadyToFindPanel()
		{
			_isFindingPanel = true;
				
			// The check runs once, not in a loop, so the switch happens on the next frame even if
			// the game is still loading.
			if(!Game.IsReady() && !ServiceManager.Instance.FinishedPulse)
			{
				Log.Warn("Live2D", "Game is not ready (loading something in), so we'll wait before finding live2d panel", this);
				yield return null;
			}

			FindAndSwitchPanel();
		}

		private void FindAndSwitchPanel()
		{
			// An empty place, the HideAndSeek state or a missing match all send the view back to
			// the fallback panel.
			if(!TryGetLive2DPanel(CurrentSceneName, out var foundLive2DPanel))
			{
				_isFindingPanel = false;
				DisconnectLive2DFromCurrentPanel();
				return;
			}

			// When the found panel is already current, nothing changes, so repeated triggers for
			// the same place do not re-fire its events.
			if(_currentLive2DPanel == null || foundLive2DPanel != _currentLive2DPanel)
			{
				// The old panel is kept aside and hidden after the field already points at the new
				// one.
				var tempOldLive2DPanel = _currentLive2DPanel;

				_currentLive2DPanel = foundLive2DPanel;
				RunDeattachedEventAndHidePanel(tempOldLive2DPanel);
				// Enable panel
				if(!foundLive2DPanel.DisableLive2D)
				{
					// This object's own CanvasGroup hides the Live2D view for panels marked
					// DisableLive2D, even though the panel itself is still shown.
					CanvasGroup.alpha = 1.0f;
				}
				else
				{
					CanvasGroup.alpha = 0.0f;
				}

				Live2DManager.Instance.SetAntialiasingEnabled(foundLive2DPanel.AntialiasingEnabled);

				ChangeLive2DParams(foundLive2DPanel);
				_currentLive2DPanel.EnableInstant();
				ReparentLive2DToPanel(foundLive2DPanel);
				GlobalProperties.Set("ChildLocation", foundLive2DPanel.SceneName, true);

				RunAttachedEventAndShowPanel(foundLive2DPanel);
			}
			_isFindingPanel = false;
		}

		private void RunDeattachedEventAndHidePanel(Live2DPanel panel)
		{
			// A null current panel, as on the first switch or after a disconnect, is skipped.
			if((panel == null) || (panel.CanvasGroup == null))
			{
				return;
			}

			if(panel.DettachedEvent != null)
			{
				panel.DettachedEvent.Invoke();
			}

			panel.CanvasGroup.alpha = 0.0f;
		}

		private void ReparentLive2DToPanel(Live2DPanel panel)
		{
			var panelTransform = panel.gameObject.GetComponent<RectTransform>();
			var selfTransform = gameObject.GetComponent<RectTransform>();
			selfTransform.SetRectTransformParent(panelTransform);
			// The first sibling is drawn first in UI order, so the view sits behind the panel's
			// other children.
			if(panel.ChildLive2DRectAsFirstSibling)
			{
				selfTransform.SetAsFirstSibling();
			}
			selfTransform.localRotation = Quaternion.identity;
		}

		private void RunAttachedEventAndShowPanel(Live2DPanel panel)
		{
			if((panel == null) || (panel.CanvasGroup == null))
			{
				return;
			}

			if(panel.AttachedEvent != null)
			{
				panel.AttachedEvent.Invoke();
			}

			panel.CanvasGroup.alpha = 1.0f;
		}

		private void ChangeLive2DParams(Live2DPanel panel)
		{
			LAppModel model = Live2DManager.Instance.Live2DController.GetModel();
			if(model != null)
			{
				// 0 shows the body and 1 hides it.
				model.UpdateParam("PARAM_HIDE_BODY", panel.ShowBody ? 0.0f : 1.0f);

				Live2DManager.Instance.Live2DController.ChangePose(panel.CharacterPose);
				model.Update();
			}
			else
			{
				Log.Error("Live2D", $"Model was null", this);
			}
		}

		private bool TryGetLive2DPanel(string sceneName, out Live2DPanel live2dPanel, bool willError = false)
		{
			if(string.IsNullOrEmpty(sceneName))
			{
				Log.Error("Live2D", "Could not find a Live2D position for the canvas, since the scene name was null", gameObject);
				live2dPanel = null;
				return false;
			}

			// Counts as Available when the property has no value.
			AwayState state = GlobalProperties.Get("ChildAwayState", AwayState.Available);

			// Available states match the place name case-insensitively, but only among panels
			// meant for Available. Any other state except HideAndSeek picks a panel by away state
			// alone, whatever the place.
			if(state == AwayState.Available)
			{
				live2dPanel = Game.FindMatch<Live2DPanel>((panel) =>
				{
					return panel.SceneName.EqualsInvariantLower(sceneName) && (panel.MatchWithAwayState == AwayState.Available);
				});
			}
			else if(state == AwayState.HideAndSeek)
			{
				live2dPanel = null;
				return false;
			}
			else
			{
				live2dPanel = Game.FindMatch<Live2DPanel>((panel) =>
				{
					return panel.MatchWithAwayState == state;
				});
			}

			return live2dPanel != null;
		}
	}
}
