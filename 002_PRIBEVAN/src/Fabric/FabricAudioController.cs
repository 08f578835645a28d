/*
 * Drives Fabric's EventManager for the audio layer, turning readable event names into Fabric event
 * names through Mapping, a case-insensitive dictionary built lazily from the JSON mapping
 * resource. Each play, stop and fade checks the enabled flag and Fabric initialisation, then
 * ValidAudioEvent, before posting to EventManager.Instance. StopMusicEvent fades and then pauses
 * music in a coroutine kept in _pendingMusicStops, which PlayMusicEvent cancels for the track it
 * starts. Delayed stops live in _queuedDelayedStopEvents and are cancelled when the same event
 * plays again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Audio;
using PRIBEVAN;
using UnityEngine;

namespace Fabric
{
    public class FabricAudioController : IAudioController
    {
        public const string AudioEventMappingsFilename = "AudioEventNames";
        public string MappingFilename
        {
            get
            {
                return AudioEventMappingsFilename;
            }
        }
        /// <summary>
        /// Sorted event names from the last successful load in GetAudioEvents.
        /// </summary>
        private string[] _eventNames;
        private FabricAudioExporter _importer;
        private List<string> _eventsAtPause;
        
        /// <summary>
        /// Built on first access to Mapping and then reused for the controller's lifetime.
        /// </summary>
        private Dictionary<string, string> _mapping;

        /// <summary>
        /// _sfxEnabled gates sound-effect play, stop and fade calls; _musicEnabled gates
        /// PlayMusicEvent and StopMusicEvent.
        /// </summary>
        private bool _sfxEnabled = true;
        private bool _musicEnabled = true;

        public const string DefaultMusic = "Music/Main";
        
        private string _lastPlayingMusicEvent;
        //Queued delay stop events allows us to stop an event after a defined time in the future. Events can only be queued once.
        private Dictionary<string, Coroutine> _queuedDelayedStopEvents = new Dictionary<string, Coroutine>(); //<EventName, Coroutine
        //Pending fade-and-pause coroutines started by StopMusicEvent, keyed by music event name.
        private Dictionary<string, Coroutine> _pendingMusicStops = new Dictionary<string, Coroutine>(StringComparer.OrdinalIgnoreCase);

        public string[] GetAudioEvents()
        {
            if(_importer != null)
            {
                return _eventNames;
            }
            List<FabricAudioEventMapping> fabricAudioEventMappings = AudioExporter<FabricAudioEventMapping>.StaticLoad();
            bool success = fabricAudioEventMappings != null && fabricAudioEventMappings.Count > 0;
            if (success)
            {
                _eventNames = fabricAudioEventMappings.GetNames();
                Array.Sort(_eventNames, delegate (string s, string s1)
                {
                    return s.CompareTo(s1);
                });
                return _eventNames;
            }
            // After an empty or missing load, the cached _eventNames are left as they were and an
            // empty array is returned.
            _importer = null;
            return new string[0];
        }

        public bool IsAudioReady()
        {
            // Instance is tested first, so IsInitialised is only asked when an EventManager
            // exists.
            return EventManager.Instance && EventManager.IsInitialised();
        }

        public void OnPaused()
        {
            List<EventManager.ActiveEvent> activeEvents = EventManager.Instance._activeEvents;
            // Each pause replaces the previous snapshot, and each name is recorded before its
            // PauseEvent is posted.
            _eventsAtPause = new List<string>(activeEvents.Count);
            foreach(EventManager.ActiveEvent evt in activeEvents)
            {
                _eventsAtPause.Add(evt._eventName);
                EventManager.Instance.PostEvent(evt._eventName, EventAction.PauseEvent);
            }
        }

        public void OnResumed()
        {
            if (!EventManager.IsInitialised())
            {
                Log.Error("Fabric was not initialised during resume, will not restore audio");
                return;
            }
            // The snapshot is not cleared here, so a second resume without a new pause posts the
            // same events again.
            if (_eventsAtPause.IsNullOrEmpty())
            {
                return;
            }
            foreach(string evt in _eventsAtPause)
            {
                EventManager.Instance.PostEvent(evt, EventAction.PlaySound);
            }
        }

        //Map of Pretty named audio events to their full audio event names
        public Dictionary<string, string> Mapping
        {
            get
            {
                if(_mapping == null)
                {
                    List<FabricAudioEventMapping> theMapping = AudioExporter<FabricAudioEventMapping>.StaticLoad();
                    // Keys compare ignoring case, so "sfx/hit" finds "SFX/Hit"; two names that
                    // differ only by case make Add throw on first access.
                    _mapping = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach(FabricAudioEventMapping mapping in theMapping)
                    {
                        _mapping.Add(mapping.Name, mapping.AudioEvent);
                    }
                }
                // An empty load still caches an empty dictionary, after which every
                // ValidAudioEvent check fails for this controller instance.
                return _mapping;
            }
        }

        public string GetPrefixedAudioEventName(AudioType type, string name)
        {
            if(string.IsNullOrEmpty(name))
            {
                Log.Error("Audio", "Audio event name cannot be null");
                return string.Empty;
            }
            string prefix = string.Empty;
            // Example: Ambience with "Rain" gives "Ambience/Rain"; a value outside the listed
            // cases gets no prefix.
            switch(type)
            {
                case AudioType.Ambience:
                    prefix = "Ambience/";
                    break;
                case AudioType.SoundEffect:
                    prefix = "SFX/";
                    break;
                case AudioType.Stinger:
                    prefix = "Stinger/";
                    break;
                case AudioType.Music:
                    prefix = "Music/";
                    break;
                case AudioType.Motion:
                    prefix = "Motion/";
                    break;
            }
            return prefix + name;
        }
        public enum AudioType
        {
            SoundEffect,
            Ambience,
            Stinger,
            Music,
            Motion
        }

        public string GetFullEventName(AudioType type, string name)
        {
            //Event path already contains prefixes, return the same name
            if(name.Contains("/"))
            {
                // Any slash counts as already prefixed, so "Music/Main" is returned unchanged
                // whatever type is passed.
                return name;
            }
            string result = GetPrefixedAudioEventName(type, name);
            return result;
        }

        public bool IsMusicPlaying()
        {
            if (!EventManager.IsInitialised())
            {
                return false;
            }
            // PlayMusicEvent sets _lastPlayingMusicEvent only after ValidAudioEvent has accepted
            // it, and StopAll resets it to empty, so a non-empty value is a Mapping key.
            return !string.IsNullOrEmpty(_lastPlayingMusicEvent) && EventManager.Instance.IsEventActive(Mapping[_lastPlayingMusicEvent], null);
        }

        public bool IsMusicPlaying(string musicEvent)
        {
            // An empty name checks the default track; in PlayMusicEvent this means that, before
            // any music has played, it tests whether Music/Main is active.
            if (string.IsNullOrEmpty(musicEvent))
            {
                musicEvent = DefaultMusic;
            }
            else
            {
                musicEvent = GetFullEventName(AudioType.Music, musicEvent);
            }
            if(!ValidAudioEvent(musicEvent) || !EventManager.IsInitialised())
            {
                return false;
            }
            return EventManager.Instance.IsEventActive(Mapping[musicEvent], null);
        }

        public void PlayStingerEvent(string stingerEvent, bool restartIfPlaying = false)
        {
            if(stingerEvent.Contains("/"))
            {
                Log.Error("Unexpected syntax for stinger: " + stingerEvent);
                return;
            }
            stingerEvent = "Stinger/" + stingerEvent;
            // Unlike PlayAudioEvent, restartIfPlaying defaults to false here, so an active stinger
            // is left playing.
            PlayAudioEvent(stingerEvent, restartIfPlaying);
        }

        public void PlayMotionEvent(string motionEvent, bool restartIfPlaying = false)
        {
            if (motionEvent.Contains("/"))
            {
                Log.Error("Audio", "Unexpected syntax for motion event: " + motionEvent);
                return;
            }

            // We have a few special cases we need to handle: see bugs #13010, #13011 & #13012 for more info.
            if (motionEvent.EqualsInvariantLower("cough") ||
                motionEvent.EqualsInvariantLower("yawn") ||
                motionEvent.EqualsInvariantLower("laughing"))
            {
                // These three motion names return silently, before any lookup.
                return;
            }

            motionEvent = "Motion/" + motionEvent;
            // A missing motion event is logged as a trace-level warning with the result of
            // RuleUtil.FindClosestMatch, instead of ValidAudioEvent's error.
            if(!Mapping.ContainsKey(motionEvent))
            {
                Log.Warn(Log.LogVerbosity.TRACE, "Audio", "Motion event " + motionEvent + " does not exist: " + RuleUtil.FindClosestMatch(motionEvent, Mapping.Keys.ToArray()));
                return;
            }
            PlayAudioEvent(motionEvent, restartIfPlaying);
        }

        public void PlayMusicEvent(bool restartIfPlaying = false)
        {
            PlayMusicEvent(DefaultMusic, restartIfPlaying);
        }
        /// <summary>
        /// Called through IAudioController, restartIfPlaying defaults to true, because C# takes
        /// default arguments from the declared type at the call site; called on this class
        /// directly, it defaults to false.
        /// </summary>
        public void PlayMusicEvent(string musicEvent, bool restartIfPlaying = false)
        {
            if(string.IsNullOrEmpty(musicEvent))
            {
                musicEvent = DefaultMusic;
            }
            else
            {
                musicEvent = GetFullEventName(AudioType.Music, musicEvent);
            }

            if(!_musicEnabled || !EventManager.IsInitialised())
            {
                Log.Error("Cant play " + musicEvent + " since Music is not enabled");
                return;
            }
            if(!ValidAudioEvent(musicEvent))
            {
                return;
            }

            // A different track, or the same track with restartIfPlaying, starts a fade-and-pause
            // of the previous track; the same track without restart is posted again without
            // stopping.
            if(IsMusicPlaying(_lastPlayingMusicEvent))
            {
                if(!string.Equals(_lastPlayingMusicEvent, musicEvent, StringComparison.OrdinalIgnoreCase) || restartIfPlaying)
                {
                    StopMusicEvent(_lastPlayingMusicEvent);
                }
            }
            Coroutine pendingStop;
            // Cancels any pending fade-and-pause for the track being started, so an earlier
            // coroutine cannot pause it a second later. When the same track is restarted, this
            // cancels the coroutine just started above after it has posted its FadeOut, since
            // Unity runs a coroutine up to its first yield inside StartCoroutine.
            if(_pendingMusicStops.TryGetValue(musicEvent, out pendingStop))
            {
                EventManager.Instance.StopCoroutine(pendingStop);
                _pendingMusicStops.Remove(musicEvent);
            }
            
            // PlaySound is followed by StopFadingOut on the same event, the pattern
            // FadeInAudioEvent also uses.
            EventManager.Instance.PostEvent(Mapping[musicEvent], EventAction.PlaySound);
            EventManager.Instance.PostEvent(Mapping[musicEvent], EventAction.StopFadingOut);
            _lastPlayingMusicEvent = musicEvent;
        }

        public bool ValidAudioEvent(string audioEvent)
        {
            // audioEvent must be a full Mapping key such as "SFX/Hit" and must not be null, since
            // ContainsKey rejects a null key.
            if(!Mapping.ContainsKey(audioEvent))
            {
                Log.Error("Audio event " + audioEvent + " doesn't exists. Closest match is " + RuleUtil.FindClosestMatch(audioEvent, Mapping.Keys.ToArray()));
                return false;
            }
            return true;
        }

        public void StopAll(float fadeout = 0f)
        {
            // Clearing the last music name makes IsMusicPlaying() false and StopMusic a no-op
            // until music is played again.
            _lastPlayingMusicEvent = string.Empty;
            FabricManager.Instance.Stop(fadeout);
        }
        public void StopMusic()
        {
            if(string.IsNullOrEmpty(_lastPlayingMusicEvent))
            {
                return;
            }
            StopMusicEvent(_lastPlayingMusicEvent);
        }

        /// <summary>
        /// Unlike PlayMusicEvent, this adds no prefix, so audioEvent must already be the full key.
        /// </summary>
        public void StopMusicEvent(string audioEvent)
        {
            if(!_musicEnabled || !EventManager.IsInitialised())
            {
                return;
            }
            if(!ValidAudioEvent(audioEvent))
            {
                return;
            }

            Coroutine previousStop;
            // A second stop within the fade window cancels the first coroutine and starts a new
            // one, so the pause lands one second after the latest call.
            if(_pendingMusicStops.TryGetValue(audioEvent, out previousStop))
            {
                EventManager.Instance.StopCoroutine(previousStop);
            }
            _pendingMusicStops[audioEvent] = EventManager.Instance.StartCoroutine(FadeOutAndStopAudioEvent(audioEvent));
        }
        private IEnumerator FadeOutAndStopAudioEvent(string audioEvent)
        {
            EventManager.Instance.PostEvent(Mapping[audioEvent], EventAction.FadeOut);
            //This is required because Fabric doesn't handle stopping with a delay very well.
            //Each event would have to be manually setup to have this feature in fabic
            //A future fabric upgrade may handle accurately stopping events that have been gracefully told to stop
            yield return new WaitForSeconds(1.0f);
            // WaitForSeconds uses scaled time, so while Time.timeScale is zero the pause is not
            // posted. The event is paused rather than stopped.
            EventManager.Instance.PostEvent(Mapping[audioEvent], EventAction.PauseEvent);
            // The entry is removed only after the pause, so until then PlayMusicEvent can find and
            // cancel this coroutine.
            _pendingMusicStops.Remove(audioEvent);
        }

        public void StopAudioEvent(string audioEvent)
        {
            if(!_sfxEnabled || !EventManager.IsInitialised())
            {
                return;
            }
            if(!ValidAudioEvent(audioEvent))
            {
                return;
            }
            // Posts PauseEvent immediately; a delayed stop already queued for the event stays
            // queued and fires later.
            EventManager.Instance.PostEvent(Mapping[audioEvent], EventAction.PauseEvent);
        }

        public void InterruptableDelayedStopAudioEvent(string audioEvent, float delay)
        {
            if(!_sfxEnabled || !EventManager.IsInitialised())
            {
                return;
            }
            if(!ValidAudioEvent(audioEvent))
            {
                return;
            }

            // Only one delayed stop is queued per event: while one is queued, later calls are
            // ignored, even with a shorter delay.
            if(_queuedDelayedStopEvents.ContainsKey(audioEvent))
            {
                return;
            }

            // A zero or negative delay does nothing rather than stopping at once.
            if(delay <= 0)
            {
                return;
            }

            // Nothing is queued for an inactive event. Example: a delay of 2.5 on an active event
            // posts PauseEvent 2.5 seconds later, unless PlayAudioEvent or PlayAudioEventOnObject
            // cancels it first.
            if(!EventManager.Instance.IsEventActive(Mapping[audioEvent], null))
            {
                return;
            }
            var stopCoroutine = EventManager.Instance.StartCoroutine(StopAudioEventAfterDelay(audioEvent, delay));
            _queuedDelayedStopEvents.Add(audioEvent, stopCoroutine);
        }

        private IEnumerator StopAudioEventAfterDelay(string audioEvent, float delay)
        {
            yield return new WaitForSeconds(delay);
            EventManager.Instance.PostEvent(Mapping[audioEvent], EventAction.PauseEvent);
            if (_queuedDelayedStopEvents.ContainsKey(audioEvent))
            {
                _queuedDelayedStopEvents.Remove(audioEvent);
            }
        }

        public void FadeOutAudioEvent(string audioEvent)
        {
            if(!_sfxEnabled || !EventManager.IsInitialised())
            {
                return;
            }
            if(!ValidAudioEvent(audioEvent))
            {
                return;
            }
            EventManager.Instance.PostEvent(Mapping[audioEvent], EventAction.FadeOut);
        }

        public void FadeInAudioEvent(string audioEvent)
        {
            if(!_sfxEnabled || !EventManager.IsInitialised())
            {
                return;
            }
            if(!ValidAudioEvent(audioEvent))
            {
                return;
            }
            if(!EventManager.Instance.IsEventActive(Mapping[audioEvent], null))
            {
                EventManager.Instance.PostEvent(Mapping[audioEvent]);
            }
            EventManager.Instance.PostEvent(Mapping[audioEvent], EventAction.StopFadingOut);
        }

        public void PlayAudioEventOnObject(string audioEvent, GameObject go)
        {
            if(!_sfxEnabled || !EventManager.IsInitialised())
            {
                return;
            }
            if(!ValidAudioEvent(audioEvent))
            {
                return;
            }
            // Playing an event cancels its queued delayed stop. This overload has no restart check
            // and no Music name check.
            if(_queuedDelayedStopEvents.ContainsKey(audioEvent))
            {
                //Stop the pending stop for this event
                EventManager.Instance.StopCoroutine(_queuedDelayedStopEvents[audioEvent]);
                _queuedDelayedStopEvents.Remove(audioEvent);
            }
            EventManager.Instance.PostEvent(Mapping[audioEvent], go);
        }

        public void PlayAudioEvent(string audioEvent, bool restartIfPlaying = true)
        {
            if(!_sfxEnabled || !EventManager.IsInitialised())
            {
                return;
            }
            if(!ValidAudioEvent(audioEvent))
            {
                return;
            }
            // The delayed stop is cancelled before the restart check, so a call with
            // restartIfPlaying false on an active event still stops its queued stop from pausing
            // it.
            if(_queuedDelayedStopEvents.ContainsKey(audioEvent))
            {
                //Stop the pending stop for this event
                EventManager.Instance.StopCoroutine(_queuedDelayedStopEvents[audioEvent]);
                _queuedDelayedStopEvents.Remove(audioEvent);
            }
            if(!restartIfPlaying && EventManager.Instance.IsEventActive(Mapping[audioEvent], null))
            {
                return;
            }
            // The check is case-sensitive on the whole name, so any key containing "Music" is
            // refused, after the delayed-stop cancel has already run.
            if(audioEvent.Contains("Music"))
            {
                Log.Error("Audio", "Please play music via the Music macro commands");
                return;
            }
            EventManager.Instance.PostEvent(Mapping[audioEvent]);
        }

        public void SetAudioFloat(string paramName, float value)
        {
            
        }

        public void SetAudioBool(string paramName, bool value)
        {
            
        }

        public void SetAudioInt(string paramName, int value)
        {
            
        }

        public void ShutdownAudio()
        {
            
        }
    }
}
