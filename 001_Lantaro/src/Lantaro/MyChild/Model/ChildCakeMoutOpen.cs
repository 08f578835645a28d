/*
 * A panel that acts as a progress controller for the Live2D child's mouth opening. SetProgress
 * stores a float. Only when that value differs from the stored one does it write progress times
 * multiplier to PARAM_MOUTH_WIDE_OPEN on the current model. The overloads that take a GameProperty
 * or another controller leave the progress unchanged.
 */
using UnityEngine;
using PRIBEVAN;
using DialogueModel;
using Lantaro.MyChild.Model;
using PRIBEVAN.Commands;

namespace Lantaro.MyChild.Model
{
    public class ChildCakeMoutOpen : AbstractPanel, IProgressController
    {
        private float _currentProgress;
        /// <summary>
        /// Scales the progress before it reaches the model; for example, progress 0.8 with the
        /// default 0.5 sets the parameter to 0.4.
        /// </summary>
        public float multiplier = 0.5f;

        public ChildCakeMoutOpen() : base()
        {

        }

        private void UpdateProgress()
        {
            // Expects Live2DManager, its controller and a model to exist when progress changes.
            LAppModel Live2DModel = Singleton<Live2DManager>.Instance.Live2DController.GetModel();
            Live2DModel.UpdateParam("PARAM_MOUTH_WIDE_OPEN", _currentProgress * multiplier);
        }

        public float GetProgress()
        {
            return this._currentProgress;
        }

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
