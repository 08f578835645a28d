using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Steamworks
{
	/// <summary>
	/// Sequential layout with 8-byte packing, so the fields line up with the native callback
	/// structure.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack=8)]
	public struct CallbackMsg_t
	{
		public int m_hSteamUser; // Specific user to whom this callback applies.
		public int m_iCallback; // Callback identifier.  (Corresponds to the k_iCallback enum in the callback structure.)
		public IntPtr m_pubParam; // Points to the callback structure
		public int m_cubParam; // Size of the data pointed to by m_pubParam
	}
}
