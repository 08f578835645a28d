namespace PRIBEVAN
{
    /// <summary>
    /// Sets how an object turns to follow the camera.
    /// </summary>
    public enum CameraLookAtMode
    {
        /// <summary>
        /// Rotate to face the camera position.
        /// </summary>
        LookAtCamera,

        /// <summary>
        /// Align the rotation to the camera's rotation.
        /// </summary>
        AlignToCameraRotation
    }
}
