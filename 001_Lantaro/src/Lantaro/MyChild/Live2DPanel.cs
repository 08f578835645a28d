/*
 * Holds per-panel Live2D display settings edited in the Unity inspector and exposes them as
 * read-only properties. It also registers the panel with Game after the base panel registers.
 * Every getter returns its serialized value, except ShowState, which is fetched on demand.
 */
using PRIBEVAN;
using PRIBEVAN.Utils;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
	[RequireComponent(typeof(RectTransform))]
	public class Live2DPanel : AbstractNamedPanel
	{
		[SerializeField]
		public UnityEvent AttachedEvent;

		[SerializeField]
		public UnityEvent DettachedEvent;

		[SerializeField]
		AwayState _matchWithAwayState;
		public AwayState MatchWithAwayState { get { return _matchWithAwayState; } }

		[SerializeField]
		CharacterPose _characterPose;
		public CharacterPose CharacterPose { get { return _characterPose; } }

		[SerializeField]
		bool _showBody;
		public bool ShowBody { get { return _showBody; } }

		[SerializeField]
		bool _disableLive2D;
		public bool DisableLive2D { get { return _disableLive2D; } }

		[SerializeField]
		bool _antialiasingEnabled = true;
		public bool AntialiasingEnabled { get { return _antialiasingEnabled; } }

		[SerializeField]
		bool _childAsFirstSibling;
		public bool ChildLive2DRectAsFirstSibling { get { return _childAsFirstSibling; } }

		/// <summary>
		/// The inspector slider keeps each offset between -1 and 1; the attribute does not clamp
		/// values assigned from code.
		/// </summary>
		[Range(-1.0f, 1.0f)]
		[SerializeField]
		float _verticalOffset;
			public float VerticalOffset { get { return _verticalOffset; } }

		[Range(-1.0f, 1.0f)]
		[SerializeField]
		float _horizontalOffset;
			public float HorizontalOffset { get { return _horizontalOffset; } }

		[Path("Scenes", "unity", PathType.File)]
		[SerializeField]
		string _sceneName;
		public string SceneName { get { return _sceneName; } }

		[SerializeField]
		ShowState _showState;
		public ShowState ShowState
		{
			get
			{
				// When no ShowState was assigned, the first read takes the component from this
				// same GameObject and keeps it. If none is attached, the lookup repeats on every
				// read.
				if (_showState == null)
				{
					_showState = GetComponent<ShowState>();
				}
				return _showState;
			}
		}

		protected override void OnRegister()
		{
			base.OnRegister();

			Game.Register(this, false);
		}
	}
}
