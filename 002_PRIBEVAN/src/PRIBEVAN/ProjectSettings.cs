using System;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Instance with project settings.
    /// </summary>
    public class ProjectSettings : EditableScriptableObject<ProjectSettings>, IInitialiseWithArgs, IValid, IInitialise
    {
        [Serializable]
        public class SnapSetting
        {
            public Vector3 Position;
            public float Size;
            public float Degrees;
        }
        
        
        /// <summary>
        /// Bake gizmo handles that are within the Prent BaseAction.
        /// </summary>
        /// <value> <c>true</c> if bake continuously; otherwise, <c>false</c>.</value>
        public bool BakeContinuously = false;
        /// <summary>
        /// Snap the Gizmo to a grid when holding ctrl.
        /// </summary>
        /// <value> <c>true</c> if snap to grid; otherwise, <c>false</c>.</value>
        public bool SnapToGrid = false;
        /// <summary>
        /// Handles the settings for the grid.
        /// </summary>
        public SnapSetting GridSettings;
        public SnapSetting SnapSettings;
        public const float SnapCtrlModifier = 5f;

        public bool Initialised
        { get; set; }

        /// <summary>
        ///     Initialises this instance.
        /// </summary>
        public void Initialise()
        {
            Initialised = true;
        }

        /// <summary>
        ///     Initialises this instance with the specified arguments.
        /// </summary>
        /// <param name="args">The arguments.</param>
        public void Initialise(params object[] args)
        {
            // The arguments are ignored; this only marks the instance initialised.
            Initialise();
        }

        public bool IsValid()
        {
            // Both settings must pass, so one failing makes the whole instance invalid.
            return IsValid(GridSettings) && IsValid(SnapSettings);
        }

        public bool IsValid(SnapSetting snapSettings)
        {
            // Each field must be nonzero, and negative values pass. Vector3 inequality uses
            // Unity's small tolerance, so a near-zero Position also fails. A null setting throws
            // instead of returning false.
            return snapSettings.Position != Vector3.zero && snapSettings.Size != 0f && snapSettings.Degrees != 0;
        }
    }
}
