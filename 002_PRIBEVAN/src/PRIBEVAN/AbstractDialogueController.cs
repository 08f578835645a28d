using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using System.Collections.Generic;

using DG.Tweening;

namespace PRIBEVAN {
	/// <summary>
	/// Defines the dialogue controller contract over an owning MonoBehaviour. It covers debug
	/// readouts, game data and statistics read from string stores, pairs of register and deregister
	/// calls for UI callbacks, and the core calls to run, stop, select options and release.
	/// Subclasses supply every operation, and this base only captures the behaviour and its game
	/// object.
	/// </summary>
	public abstract class AbstractDialogueController : IController, IRelease, IEventSystemHandler {

		public GameObject Owner {
			get;
			private set;
		}

		public MonoBehaviour Behaviour {
			get; private set;
		}

		/// <summary>
		/// Leaves Behaviour and Owner null, so subclasses using it must not rely on either.
		/// </summary>
		protected AbstractDialogueController() {}
		public AbstractDialogueController(MonoBehaviour behaviour) : this() {
			// Owner is taken from the same behaviour, so the two always refer to one object.
			Behaviour = behaviour;
			Owner = behaviour.gameObject;
		}

//----------------------------------------------//

		// ---- Debug ----
		public abstract string GetDebugPosition();
		public abstract string GetDebugState();

		// ---- GameData ---- (from string stores)
		public abstract string GetGameData(string rawText, string key = null);

		// ---- Statistics ---- (from string stores)
		public abstract bool TryGetStatistics(string keyStore, out Dictionary<string, int> overallValues, out int treesCompletedCount);

		// ---- Wrapper methods for UI ----
		public abstract void RegisterForChatOptions(UnityAction onChatOptionsAction);
		public abstract void DeregisterForChatOptions(UnityAction onChatOptionsAction);

		/// <summary>
		/// Each Register call has a matching Deregister taking the same delegate, so callers should
		/// keep the delegate they registered in order to remove it.
		/// </summary>
		public abstract void RegisterForOptionlessChat(UnityAction onOptionlessChatAction);
		public abstract void DeregisterForOptionlessChat(UnityAction onOptionlessChatAction);

		public abstract void RegisterForStart(UnityAction onStartAction);
		public abstract void DeregisterForStart(UnityAction onStartAction);

		public abstract void RegisterForComplete(UnityAction<string> onCompleteAction);
		public abstract void DeregisterForComplete(UnityAction<string> onCompleteAction);

		public abstract void RegisterForDialogueComplete(UnityAction<string> onDialogueCompleteAction);
		public abstract void DeregisterForDialogueComplete(UnityAction<string> onDialogueCompleteAction);

		/// <summary>
		/// Meant to clear every callback set through the Register methods above in one call.
		/// </summary>
		public abstract void DeregisterAll();


		// ---- Core ----
		public abstract bool IsDialogueRunning ();
		public abstract void SelectedOption(int dialogueIndex);

		/// <summary>
		/// The running state that IsDialogueRunning reports and that Stop ends is driven by this
		/// call.
		/// </summary>
		public abstract void Run(IDialogueGameEvent dialogueEvent);
		public abstract void Stop ();

		public abstract void Release();
	}
}
