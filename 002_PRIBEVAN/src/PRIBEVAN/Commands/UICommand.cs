/*
 * Exposes four panel commands, keyed under Panel/, that each forward to one show or hide method on
 * the assigned panel. The animated and instant variants are separate classes holding the same
 * panel reference. Each command passes a null object to its base, because it acts on the panel and
 * not on a game object.
 */
using UnityEngine;
using System.Collections.Generic;

using PRIBEVAN;
using PRIBEVAN.Commands;

namespace PRIBEVAN.Commands {
	public class UICommand : AbstractCommandHandler {

		[Header("Command Params")]
		[Tooltip("The panel to run UI commands upon")]
		[Context(UsedInContext = "Panel/")]
		[SerializeField]
		private AbstractPanel _panel;

		//----------------------------------------------------------------------------//

		protected override System.Collections.Generic.Dictionary<string, ICommand> CreateCommandList() {
			var list = base.CreateCommandList();

			// With no panel assigned, only the base commands exist and none of the Panel keys are
			// present.
			if(_panel == null) return list;

			list.Add("Panel/Enable", new EnableUICommand(_panel));
			list.Add("Panel/Disable", new DisableUICommand(_panel));

			// The Instant entries call EnableInstant and DisableInstant, giving callers a choice
			// beside the plain Enable and Disable calls.
			list.Add("Panel/EnableInstant", new EnableInstantUICommand(_panel));
			list.Add("Panel/DisableInstant", new DisableInstantUICommand(_panel));

			return list;
		}
	} // class

	public class EnableUICommand : AbstractCommand {
		private AbstractPanel _panel;
		public EnableUICommand(AbstractPanel panel) : base(null) {
			_panel = panel;
		}
		/// <summary>
		/// Does nothing itself beyond the call below, so any animation or state change comes from
		/// the panel's own Enable.
		/// </summary>
		protected override void RunInternal() {
			_panel.Enable();
		}
	} // class

	public class EnableInstantUICommand : AbstractCommand {
		private AbstractPanel _panel;
		public EnableInstantUICommand(AbstractPanel panel) : base(null) {
			_panel = panel;
		}
		protected override void RunInternal() {
			_panel.EnableInstant();
		}
	} // class

	public class DisableUICommand : AbstractCommand {
		private AbstractPanel _panel;
		public DisableUICommand(AbstractPanel panel) : base(null) {
			_panel = panel;
		}
		protected override void RunInternal() {
			_panel.Disable();
		}
	} // class

	public class DisableInstantUICommand : AbstractCommand {
		private AbstractPanel _panel;
		public DisableInstantUICommand(AbstractPanel panel) : base(null) {
			_panel = panel;
		}
		protected override void RunInternal() {
			_panel.DisableInstant();
		}
	} // class

	public class ToggleUICommand : AbstractCommand {
		private AbstractPanel _panel;
		public ToggleUICommand(AbstractPanel panel) : base(null) {
			_panel = panel;
		}
		/// <summary>
		/// Calls ToggleEnabled, so the panel itself decides which way to switch from its current
		/// state.
		/// </summary>
		protected override void RunInternal() {
			_panel.ToggleEnabled();
		}
	} // class
}
