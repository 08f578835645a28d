/*
 * Shows or hides a panel by setting its CanvasGroup alpha to 1 in EnterState and to 0 in
 * ExitState. Both coroutines finish in the same step they start, so there is no fade. After the
 * game loads, it looks up a missing CanvasGroup on the same object and takes its Live2DPanel from
 * there too.
 */
namespace Lantaro.MyChild
{
	using System.Collections;
	using PRIBEVAN;
	using Model;
	using UnityEngine;
	using UnityEngine.Events;

	/// <summary>
	/// Shows the panel when the state is entered and hides it when it is exited, by setting the
	/// canvas group alpha.
	/// </summary>
	public class ShowState : ManagedBehaviour
	{
		protected enum FadeInState
		{
			IDLE,
			FADEIN,
			FADEOUT,
		}

		#region Inspector Variables

		[System.Obsolete("No need for child state rules")]
		[ChildState(Default = "Any")]
		[SerializeField]
		private string _childStateRule;

		[SerializeField]
		private CanvasGroup _canvasGroup;

		[SerializeField]
		private Live2DPanel _panel;

		#endregion

		#region Public Properties

		[System.Obsolete("Use the panels show state or an AvatarRule, which is used by navigation")]
		public string ChildStateRuleName
		{
			get { return this._childStateRule; }
		}
		public ChildState ChildStateRule
		{
			// Looks the rule up by the stored name on every access.
			get { return GameRules<MyChildRules>.Get<ChildState>(this._childStateRule); }
		}

		private AwayState CurrentAwayState
		{
			get { return AbstractGameProperties<GlobalProperties>.Get("ChildAwayState", Model.AwayState.Available); }
		}
		#endregion

		#region Game messages

		protected override void OnRegister()
		{
			base.OnRegister();
			Game.Register(this);
		}

		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();

			if (this._canvasGroup == null)
			{
				this._canvasGroup = this.GetComponent<CanvasGroup>();
			}

			// Replaces any inspector value, and becomes null if the object has no Live2DPanel.
			this._panel = this.GetComponent<Live2DPanel>();
		}

		#endregion

		#region CharacterRule

		public IEnumerator EnterState()
		{
			// With no CanvasGroup found, entering and exiting do nothing.
			if (this._canvasGroup != null)
			{
				this._canvasGroup.alpha = 1.0f;
			}

			yield break;
		}

		public IEnumerator ExitState()
		{
			if (this._canvasGroup != null)
			{
				this._canvasGroup.alpha = 0.0f;
			}

			yield break;
		}

		#endregion
	}
}
