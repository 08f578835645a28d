/*
 * Derives child stats from named global game properties, each read as a float with 0 passed as the
 * fallback.
 */
using UnityEngine;
using PRIBEVAN;

namespace Lantaro.MyChild
{
	// static accessors for the properties of the current game
	public class MyChildProperty
	{
		public static float Fullness
		{
			get
			{
				return AbstractGameProperties<GlobalProperties>.Get<float>( "StomachFull", 0f );
			}
		}

		public static float Comfort
		{
			get
			{
				return AbstractGameProperties<GlobalProperties>.Get<float>( "Comfort", 0f );
			}
		}

		public static float Cleanliness
		{
			get
			{
				// Averages the three cleanliness values; for example 1, 0.5 and 0 give 0.5.
				return ( AbstractGameProperties<GlobalProperties>.Get<float>( "CleanlinessBody", 0f )
					+ AbstractGameProperties<GlobalProperties>.Get<float>( "CleanlinessFace", 0f )
					+ AbstractGameProperties<GlobalProperties>.Get<float>( "CleanlinessClothes", 0f ) ) / 3f;
			}
		}

		public static float Dirtiness
		{
			get
			{
				// Equals one minus Cleanliness; for example a sum of 1.5 gives (3 - 1.5) / 3 =
				// 0.5.
				return ( 3f - ( AbstractGameProperties<GlobalProperties>.Get<float>( "CleanlinessBody", 0f )
					+ AbstractGameProperties<GlobalProperties>.Get<float>( "CleanlinessFace", 0f )
					+ AbstractGameProperties<GlobalProperties>.Get<float>( "CleanlinessClothes", 0f ) ) ) / 3f;
			}
		}

		public static float HappySadScale
		{
			get
			{
				float happy = AbstractGameProperties<GlobalProperties>.Get<float>( "Happiness", 0f );
				float sad = AbstractGameProperties<GlobalProperties>.Get<float>( "Sadness", 0f );
				// Centres the happy-sad difference on 0.5: happy 1 with sad 0 gives 1, and equal
				// values give 0.5.
				float x = ( 1f + ( happy - sad ) ) / 2f;
				return x;
			}
		}

	}
}
