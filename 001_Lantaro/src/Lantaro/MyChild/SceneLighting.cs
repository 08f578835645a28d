/*
 * Keeps a UI Image's visibility and colour in step with the serialized lighting state and colour
 * by reapplying both on every Update. Because of ExecuteInEditMode this also runs while a scene is
 * being edited, so inspector changes show at once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    [ExecuteInEditMode]
    public class SceneLighting : PRIBEVAN.ManagedBehaviour
    {
        [PRIBEVAN.UniquelyNamed(typeof(SceneLighting))]
        [SerializeField] private string _id;
        [SerializeField] private Image _light;
        [SerializeField] private LightingState _state;
        [SerializeField] private Color _colour;

        protected override void OnAwake()
        {
            base.OnAwake();
        }

        private void ChangeLighting(LightingState state)
        {
            if (state != _state) { _state = state; }
        }

        /// <summary>
        /// Returns early when no Image is assigned. Inactive hides the image, while Active and
        /// Blinking both show it. The colour is written only when it differs from the current one.
        /// </summary>
        public void Update()
        {
            if (_light == null)
            {
                return;
            }

            switch (_state)
            {
                case LightingState.Inactive:
                    _light.enabled = false;
                    break;

                case LightingState.Active:
                    _light.enabled = true;
                    break;

                case LightingState.Blinking:
                    _light.enabled = true;
                    break;
            }

            if (_light.color != _colour) { _light.color = _colour; }
        }

        public void LoadFromSave(string saveData)
        {
        }

        protected override void OnStart()
        {
            base.OnStart();
        }
    }
}
