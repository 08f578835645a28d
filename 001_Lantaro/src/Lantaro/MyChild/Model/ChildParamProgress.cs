using UnityEngine;
using System.Collections.Generic;
using PRIBEVAN;
using Lantaro.MyChild.Model;
using System;

namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// Applies one progress value to every selected Live2D parameter.
    /// </summary>
    public class ChildParamProgress : ManagedBehaviour, IProgressController
    {
        [SerializeField, EnumFlag]
        private ChildLive2DParameters ChildParametersToUpdate;

        [Live2DParameter, SerializeField]
        private List<String> ParametersToUpdate;

        private float _currentProgress;

        //Dictionary of parameters and their cached values.
        private Dictionary<ChildLive2DParameters, string> _cachedParameterValues;

        protected override void OnStart()
        {

        }

        private void UpdateProgress()
        {
            LAppModel Live2DModel = Singleton<Live2DManager>.Instance.Live2DController.GetModel();
            // Each selected name is turned into a model parameter through the shared mapping.
            foreach (string s in this.ParametersToUpdate)
            {
                //Make sure that the parameter dictionary contains the parameter you are looking for
                if (!Live2DDictionaryMapping.Live2DParameterDictionary.ContainsKey(s))
                {
                    continue;
                }
                // Every mapped parameter receives the same raw progress value, with no scaling.
                Live2DModel.UpdateParam(Live2DDictionaryMapping.Live2DParameterDictionary[s], this._currentProgress);
            }
        }

        public float GetProgress()
        {
            return this._currentProgress;
        }

        // Applies the progress to the selected Live2D parameters when it changes
        public void SetProgress(float value)
        {
            float previousProgress = this._currentProgress;
            this._currentProgress = value;

            //Only update the model if the previous progress is not the same
            if (Mathf.Abs(previousProgress - this._currentProgress) > float.Epsilon)
            {
                UpdateProgress();
            }
        }

        public void SetProgress(PRIBEVAN.GameProperty floatProperty)
        {
        }
        public void SetProgress(IProgressController progression)
        {
        }
    }
}
