namespace PRIBEVAN
{
    /// <summary>
    /// Provides an audio event which is usually setup to reference history and localised audio
    /// stores.
    /// </summary>
    public interface IAudioEvent : IObserveableGameEvent<IAudioEvent>
    {
        /// <summary>
        /// Gets the audio event as defined in the Wwise project.
        /// </summary>
        /// <value>The Wwise event.</value>
        string AudioEvent { get; }
    }
}
