/*
 * A named icon image, with an optional background and canvas group, that registers itself with
 * Game both as an instance and by name. On start it takes a missing canvas group from its
 * children, and it hides itself unless it is marked active at start.
 */
using PRIBEVAN;
using PRIBEVAN.Storage;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

namespace Lantaro.MyChild
{
    public class NoteIcon : ManagedBehaviour, INamed
	{
		[UniquelyNamed(typeof(NoteIcon), true, UniquelyNamedType.Scene)]
		[SerializeField] private string _name;
		[FormerlySerializedAs("_background")]
		[SerializeField] private Image _background;
		[FormerlySerializedAs("_icon")]
		[SerializeField] private Image _icon;
		[SerializeField] private CanvasGroup _canvasGroup;	
		[SerializeField] private bool _activeAtStart = false;

		public string Name
		{
			get { return _name; }
			// Assignments are ignored, so the name only ever comes from the serialized field.
			set { }
		}

		public CanvasGroup canvasGroup { get { return _canvasGroup; } }

		protected override void OnStart()
		{
			base.OnStart();

			if (_canvasGroup == null)
			{
				_canvasGroup = GetComponentInChildren<CanvasGroup>();
			}
			if (!_activeAtStart && gameObject.activeSelf)
			{
				gameObject.SetActive(false);
			}
		}

		void Reset()
		{
			var imageCount = GetComponentsInChildren<Image>();
			_canvasGroup = GetComponentInChildren<CanvasGroup>();
			// One image found becomes the icon. With two or more, the first found is the
			// background and the second is the icon, and any others are ignored.
			if (imageCount.Length == 1)
			{
				_icon = imageCount[0];
			}
			else if (imageCount.Length > 1)
			{
				_icon = imageCount[1];
				_background = imageCount[0];
			}
			else
			{
				Log.Error("No images for " + GetType().Name, this);
			}
		}

		protected override void OnRegister()
		{
			base.OnRegister();
			Game.Register(this);
			Game.RegisterByName(this);
		}
	}
}
