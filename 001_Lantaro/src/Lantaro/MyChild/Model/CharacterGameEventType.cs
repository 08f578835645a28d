/*
 * Flag-marked event kinds; General is zero, so HasFlag(General) is true for any value.
 */
using UnityEngine;
using System;
using PRIBEVAN;

namespace Lantaro.MyChild.Model
{	
	[FlagsAttribute]
	public enum CharacterGameEventType
	{
		General 		= 0x0,
		Motion			= 0x1,
		Emotion			= 0x2,
		MotionAndEmotion= 0x4
	};
}
