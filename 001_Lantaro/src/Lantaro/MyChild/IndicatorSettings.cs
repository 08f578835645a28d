using System;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Tuning shared by indicators for flash colour, strength, timing and an on/off switch. In play
    /// mode, inspector edits fire `OnValuesChanged` so subscribed indicators rebuild their tween
    /// and material.
    /// </summary>
    [CreateAssetMenu(menuName = "ScriptableObject/IndicatorSettings")]
    public class IndicatorSettings : ScriptableObject
    {
        public Color flashColor = Color.white;
        [Range(0f, 1f)]
        public float flashAmount = 0.243f;
        public float speed = 0.7f;
        public float delayBetweenFlash = 1f;
        public bool isActive = true;
        [HideInInspector] public UnityEvent OnValuesChanged = new UnityEvent();
        public void OnValidate()
        {
            // Edit-mode validation is ignored, so listeners only hear about changes made while the
            // game is running.
            if (Application.isPlaying == false)
            {
                return;
            }
            
            OnValuesChanged.Invoke();
        }
    }
}
