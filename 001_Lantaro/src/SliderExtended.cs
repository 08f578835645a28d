/*
 * Exposes Slider's protected Set so callers can choose whether onValueChanged fires.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SliderExtended : Slider
{
	public void SetValue(float val, Boolean sendCallback)
	{
		Set(val, sendCallback);
	}
}
