using UnityEngine;

namespace PRIBEVAN
{
	/// <summary>
	/// 
	/// Serializes to a bit of JSON with width and height values plus whether
	/// the game should run in windowed mode or not.
	/// 
	/// </summary>
	public class GameSettings
	{
		/// <summary>
		/// Properties have private setters, so values are fixed at construction.
		/// </summary>
		public GameSettings( bool windowed, int width, int height )
		{
			Windowed = windowed;
			Width = width;
			Height = height;
		}

		public bool Windowed { get; private set; }
		public int Width { get; private set; }
		public int Height { get; private set; }
	}
}
