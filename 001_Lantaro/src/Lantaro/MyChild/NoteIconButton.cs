/*
 * A button that either runs an exit command or cancels the note panel's notification, depending on
 * whether a non-default note icon is set. SetIconButtonResponse picks the icon, and ButtonClick
 * reads it through HasNoteIcon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.Commands;
using PRIBEVAN.Notifications;
using UnityEngine;

namespace Lantaro.MyChild
{
	public class NoteIconButton : ManagedBehaviour {
		
		[SerializeField] UICommand _exitCommand = null;
		[SerializeField] NoteIcon _defaultIcon = null;
		[SerializeField] NoteIcon _noteIcon;
		[SerializeField] List<NoteIcon> _allOtherNoteIcons;
		public IEnumerable<NoteIcon> NoteIcons { get{ return _allOtherNoteIcons; } }
		public NoteIcon DefaultNotIcon { get { return _defaultIcon; } }
		public NoteIcon CurrentNoteIcon { get { return _noteIcon; } }
		/// <summary>
		/// False when no icon is set or the set icon is the default one, for example after
		/// SetIconButtonResponse(DefaultNotIcon).
		/// </summary>
		public bool HasNoteIcon { get { return _noteIcon != null && _noteIcon != _defaultIcon;  } }

		protected override void OnRegister()
		{
			base.OnRegister();
			Game.Register(this);
		}

		[ContextMenu("GetAllNoteIcons")]
		void GetAllNoteIcons()
		{
			// Includes inactive children. Removing the default icon leaves only the other icons in
			// the list.
			List<NoteIcon> list = GetComponentsInChildren<NoteIcon>(true).ToList();
			list.Remove(DefaultNotIcon);
			Log.Error("Icons: " + list.Count);
			_allOtherNoteIcons = list;
			Log.Error("Icons: " + _allOtherNoteIcons.Count);
		}

		public void ButtonClick()
		{
			if (!HasNoteIcon)
			{
				if (_exitCommand != null)
					_exitCommand.Run();
				return;
			}

			var notPanel = Game.Find<NotePanel>();
			if (notPanel == null)
			{
				Log.Warn("Unable to find note panel to cancel notification!");
				return;
			}
			// A refused cancel only logs a warning, and the empty callback does nothing after a
			// successful one.
			if (!notPanel.TryCancel(this, token => { }))
				Log.Warn("Unable to cancel notification!");
		}

		public void SetIconButtonResponse(NoteIcon icon)
		{
			_noteIcon = icon;
		}
	}
}
