/*
 * Pure bit operations on StaticFlag values, plus GameObject flag methods that in this code only
 * log and return fixed results.
 */
using UnityEngine;

namespace PRIBEVAN
{
	public static class EditorUtil
	{
	#region Public Methods

		/// <summary>
		/// True only when every bit of flags is present: with staticFlags A|B, flags A gives true
		/// and flags A|C gives false. A flags value with no bits set always gives true.
		/// </summary>
		public static bool IsFlagged(StaticFlag staticFlags, StaticFlag flags)
		{
			return (staticFlags & flags) == flags;
		}

		public static bool IsUnflagged(StaticFlag staticFlags, StaticFlag flags)
		{
			// True only when every bit of flags is clear in staticFlags.
			return (staticFlags & flags) == 0;
		}

		public static StaticFlag CreateMask(params StaticFlag[] flags)
		{
			StaticFlag mask = StaticFlag.None;
	
			// Returns None when the array is null, empty, or starts with None, even if later
			// entries hold bits: CreateMask(None, A) gives None.
			if (flags != null && flags.Length > 0 && flags[0] != StaticFlag.None)
			{
				for (int i = 0, n = flags.Length; i < n; i++)
				{
					mask |= flags[i];
				}
			}

			return mask;
		}

		/// <summary>
		/// Returns a new value and leaves the arguments unchanged, since enums are passed by value.
		/// </summary>
		public static StaticFlag SetFlag(StaticFlag staticFlags, StaticFlag flags)
		{
			return staticFlags | flags;
		}

		public static StaticFlag ClearFlag(StaticFlag staticFlags, StaticFlag flags)
		{
			return staticFlags & ~flags;
		}

		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		public static void SetMask(GameObject gameObject, StaticFlag mask)
		{
			Log.Warn("Editor", "Setting flags on gameobject: " + mask, gameObject);
		}

		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		public static void SetMaskInChildren(GameObject parent, StaticFlag mask)
		{
			Log.Warn("Editor", "Setting flags on the gameobject and its children: " + mask, parent);
		}

		public static bool HasFlagsSet(GameObject gameObject, StaticFlag mask)
		{
			// Logs an error and reports true whatever the object or mask.
			Log.Error("Editor", "Cannot perform editor command outside of the unity editor!");		
			return true;
		}

		public static bool HasFlags(GameObject gameObject, StaticFlag mask, params StaticFlag[] others)
		{
			Log.Error("Editor", "Cannot perform editor command outside of the unity editor!");		
			return true;
		}

		public static bool HasFlagsInChildren(GameObject parent, StaticFlag mask, params StaticFlag[] others)
		{
			// A null parent returns true without logging.
			if (parent == null)
			{
				return true;
			}

			Log.Error("Editor", "Cannot perform editor command outside of the unity editor!");		
			return true;
		}

	#endregion
	}
}
