using UnityEngine;

namespace Audio
{
    /// <summary>
    /// Contract for the audio backend; the methods keep "Wwise" in their docs, but callers only
    /// pass event and parameter names as strings.
    /// </summary>
    public interface IAudioController
    {
        /// <summary>
        /// Gets the mapping's filename.
        /// </summary>
        /// <value>The mapping's filename.</value>
        string MappingFilename { get; }

        /// <summary>
        /// Gets the wwise events list.
        /// </summary>
        /// <returns>The wwise events.</returns>
        string[] GetAudioEvents();

        /// <summary>
        /// The application has being brought back into the foreground.
        /// </summary>
        void OnResumed();

        /// <summary>
        /// The application has being put into the background.
        /// </summary>
        void OnPaused();

        /// <summary>
        /// Determines whether this instance is audio ready.
        /// </summary>
        /// <returns><c>true</c> if this instance is wwise ready; otherwise, <c>false</c>.</returns>
        bool IsAudioReady();

        /// <summary>
        /// Shutdowns the wwise.
        /// </summary>
        void ShutdownAudio();

        /// <summary>
        /// Plays the wwise event.
        /// </summary>
        /// <param name="audioEvent">Wwise event.</param>
        void PlayAudioEvent(string audioEvent, bool restartIfPlaying = true);

        /// <summary>
        /// Plays the event on the music controller.
        /// </summary>
        /// <param name="audioEvent">Wwise event.</param>
        void PlayMusicEvent(string audioEvent, bool restartIfPlaying = true);

        /// <summary>
        /// Plays the wwise event on a game object.
        /// </summary>
        /// <param name="audioEvent">Wwise event.</param>
        /// <param name="go">Go.</param>
        void PlayAudioEventOnObject(string audioEvent, GameObject go);

        /// <summary>
        /// Stops the wwise event.
        /// </summary>
        /// <param name="audioEvent">Wwise event.</param>
        void StopAudioEvent(string audioEvent);

        /// <summary>
        /// Stops the music event.
        /// </summary>
        /// <param name="audioEvent">Wwise event.</param>
        void StopMusicEvent(string audioEvent);

        /// <summary>
        /// Sets the wwise float.
        /// </summary>
        /// <param name="paramName">Parameter name.</param>
        /// <param name="value">Value.</param>
        void SetAudioFloat(string paramName, float value);

        /// <summary>
        /// Sets the wwise boolean.
        /// </summary>
        /// <param name="paramName">Parameter name.</param>
        /// <param name="value">If set to <c>true</c> value.</param>
        void SetAudioBool(string paramName, bool value);

        /// <summary>
        /// Sets the wwise integer.
        /// </summary>
        /// <param name="paramName">Parameter name.</param>
        /// <param name="value">Value.</param>
        void SetAudioInt(string paramName, int value);

    }
}
