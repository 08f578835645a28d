/*
 * Static logging front end over Unity's Debug console and Analytics. Info and Warn messages pass a
 * verbosity filter: VerifiedVerbosity maps NONE and ALL to DEBUG, and IsVerbosityLevelMet lets a
 * message through only when all its flag bits are in the filter. Each line is prefixed with an
 * optional timestamp and the upper-cased category. The Once variants count calls per id in static
 * dictionaries, Remote sends custom Analytics events, and a lazily created instance hooks
 * Application.logMessageReceived. Many overloads carry Conditional attributes, so calls to them
 * compile away unless DEVELOPMENT_BUILD or UNITY_EDITOR is defined.
 */
using System.Collections.Generic;
using System.Diagnostics;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Analytics;
using Debug = UnityEngine.Debug;

namespace PRIBEVAN
{
    public class Log
    {
        /// <summary>
        /// Bit flags INFO = 1, DEBUG = 2 and TRACE = 4; TESTING and ALL combine bits, while Normal,
        /// Medium and Liberal are aliases of the single levels.
        /// </summary>
        [System.Flags]
        public enum LogVerbosity
        {
            NONE = 0,
            INFO = 1 << 0,
            DEBUG = 1 << 1,
            TRACE = 1 << 2,
            TESTING = INFO | DEBUG,
            ALL = INFO | DEBUG | TRACE,
            Normal = INFO,
            Medium = DEBUG,
            Liberal = TRACE,
        }

        public enum Category
        {
            GAME,

			ACHIEVEMENT,
			AI,

            BILLING,
            BUNDLE,

            CAMERA,

			EDITOR,

			GOAL,

			MULTIPLAYER,
			NETWORK,

			PLUGIN,

			RULES,

			STATE,

			SCENE,
			SCENESERVICE,
			STORAGE,

			TRIGGERABLE,

			UI,
        }

        /// <summary>
        /// Both Remote overloads use the member's ToString as the Analytics event name.
        /// </summary>
        public enum RemoteMessageType
        {
            Log,
            Warn,
            Error,
            Exception,
            Save,
            Event,
            error_handled
        }

        public const string EVENT = "Event";
        public const string EVENTS = "Events";

        public const string BETA = "BETA";
        public const string DEVELOPMENT_BUILD = "DEVELOPMENT_BUILD";
        public const string UNITY_EDITOR = "UNITY_EDITOR";

        /// <summary>
        /// Used for the second report of a repeated id: id "x" with message "m" gives "[Multiple:
        /// x] m".
        /// </summary>
        public static readonly string MultipleCallsFormat = "[Multiple: {0}] {1}";

        /// <summary>
        /// Created on first use by VisualLogs; holds the latest message per key.
        /// </summary>
        private static Dictionary<string, string> _visualLogs;
        private static bool UseTimestampPrefix = true;
        private static bool WillBreakOnException = false;
        /// <summary>
        /// The default filter TESTING equals INFO | DEBUG = 3, so TRACE messages are dropped.
        /// </summary>
        private static LogVerbosity _logVerbosityLevelFilter = LogVerbosity.TESTING;
        /// <summary>
        /// Per-id call counts for the Once methods. They are static, so they last for the whole
        /// process, and ResetLog does not clear them.
        /// </summary>
        private static Dictionary<string, int> LogOnceIDCounts = new Dictionary<string, int>();
		private static Dictionary<string, int> WarnOnceIDCounts = new Dictionary<string, int>();
		private static Dictionary<string, int> ErrorOnceIDCounts = new Dictionary<string, int>();

		public static bool UseTimeStamp {
			get { return UseTimestampPrefix; }
			set { UseTimestampPrefix = value; }
		}

		public static bool BreakOnException 
		{
			get { return WillBreakOnException; }
			set { WillBreakOnException = value; }
		}

        /// <summary>
        /// Example with filter 3: DEBUG (2) gives 2 &amp; 3 = 2 and is met. TRACE (4) gives 0 and
        /// is not met. INFO | TRACE (5) gives 1, which is not met because every bit must be
        /// present.
        /// </summary>
        static bool IsVerbosityLevelMet(LogVerbosity verbosity)
        {
            return (verbosity & _logVerbosityLevelFilter) == verbosity;
        }

        /// <summary>
        /// Creates the instance if needed and re-subscribes the exception handler; the Once
        /// counters are left as they are.
        /// </summary>
        public static void ResetLog()
        {
            Instance.OnInitialise();
        }

		private static string GetTimeStampPrefix()
		{
			// Seconds since startup with four decimals and a trailing space, for example 12.5
			// becomes "12.5000 ".
			if (UseTimestampPrefix)
				return Time.realtimeSinceStartup.ToString(".0000") + " ";
			return string.Empty;
		}

		private static string GetPrefix(string category)
		{
			// Example: category "ui" at 3.25 seconds gives "3.2500 UI: "; a null category throws
			// on ToUpper.
			return GetTimeStampPrefix() +  category.ToUpper() + ": ";
		}

        public static Dictionary<string, string> VisualLogs
        {
            get
            {
                if (_visualLogs == null)
                _visualLogs = new Dictionary<string, string>();
                return _visualLogs;
            }
        }

		private static LogVerbosity VerifiedVerbosity(LogVerbosity verbosity)
		{
			// Unmapped, NONE would pass any filter because 0 & f == 0, and ALL (7) would fail the
			// default one because 7 & 3 = 3. Both are therefore treated as DEBUG.
			return verbosity == LogVerbosity.NONE || verbosity == LogVerbosity.ALL ? LogVerbosity.DEBUG : verbosity;
		}

		[Conditional(DEVELOPMENT_BUILD), Conditional(UNITY_EDITOR)]
		public static void Visual(string key, string message)
		{
			// Stored through AddOrUpdate, so each key keeps one entry holding the latest message.
			VisualLogs.AddOrUpdate(key, message);
		}

		[Conditional(DEVELOPMENT_BUILD), Conditional(UNITY_EDITOR)]
		public static void Info(string message, Object context = null)
		{
			var category = Category.GAME.ToString();
		}

		/// <summary>
		/// Unlike the Info overloads this one has no Conditional attribute, so it logs in release
		/// builds too, still subject to the verbosity filter.
		/// </summary>
		public static void InfoRelease(LogVerbosity verbosity, string category, string message, Object context = null)
		{
			verbosity = VerifiedVerbosity(verbosity);
			if (IsVerbosityLevelMet(verbosity))
			{
				Debug.Log(GetPrefix(category) + message, context);
			}
		}

		[Conditional(DEVELOPMENT_BUILD), Conditional(UNITY_EDITOR)]
		public static void Info(LogVerbosity verbosity, string message, Object context = null)
		{
			var category = Category.GAME.ToString();
		}

		[Conditional(DEVELOPMENT_BUILD), Conditional(UNITY_EDITOR)]
		public static void Info(string category, string message, Object context = null)
		{
		}

		/// <summary>
		/// Only in editor or development builds; applies the same mapping, filter and prefix as
		/// InfoRelease.
		/// </summary>
		[Conditional(DEVELOPMENT_BUILD), Conditional(UNITY_EDITOR)]
		public static void Info(LogVerbosity verbosity, string category, string message, Object context = null)
		{
			verbosity = VerifiedVerbosity(verbosity);
			if (IsVerbosityLevelMet(verbosity))
			{
				Debug.Log(GetPrefix(category) + message, context);
			}
		}

		[Conditional(DEVELOPMENT_BUILD), Conditional(UNITY_EDITOR)]
		public static void InfoIf(string category, bool condition, string message, Object context = null)
		{
		}

		[Conditional(DEVELOPMENT_BUILD), Conditional(UNITY_EDITOR)]
		public static void InfoOnce(LogVerbosity verbosity, string category, string message, Object context = null)
		{
		}

		[Conditional(DEVELOPMENT_BUILD), Conditional(UNITY_EDITOR)]
		public static void InfoOnce(string category, string message, Object context = null)
		{
		}

		[Conditional(DEVELOPMENT_BUILD), Conditional(UNITY_EDITOR)]
		public static void InfoOnce(string category, string id, string message, Object context = null)
		{
		}

		/// <summary>
		/// Counts calls per id once the verbosity check passes; calls filtered out by verbosity are
		/// not counted.
		/// </summary>
		[Conditional(DEVELOPMENT_BUILD), Conditional(UNITY_EDITOR)]
		public static void InfoOnce(LogVerbosity verbosity, string category, string id, string message, Object context = null)
		{
			verbosity = VerifiedVerbosity(verbosity);
			if(!IsVerbosityLevelMet(verbosity)){
				return;
			}
			if(false == LogOnceIDCounts.ContainsKey(id))
			{
				LogOnceIDCounts.Add(id, 1);
			}
			else
			{
				LogOnceIDCounts[id]++;
			}
		}

        /// <summary>
        /// The Warn overloads have no Conditional attribute and stay in every build. A missing
        /// verbosity defaults to DEBUG and a missing category to "GAME", and every overload ends in
        /// WarnInternal.
        /// </summary>
        public static void Warn(string message, Object context = null)
        {
			Warn(LogVerbosity.DEBUG, message, context);
        }

		/// <summary>
		/// The WarnEditor variants route the same way, but calls to them remain only when
		/// UNITY_EDITOR is defined.
		/// </summary>
		[Conditional(UNITY_EDITOR)]
		public static void WarnEditor(string message, Object context = null)
		{
			Warn(LogVerbosity.DEBUG, message, context);
		}

		public static void Warn(LogVerbosity verbosity, string message, Object context = null)
        {
			var category = Category.GAME.ToString();
			Warn(verbosity, category, message, context);
        }

		[Conditional(UNITY_EDITOR)]
		public static void WarnEditor(LogVerbosity verbosity, string message, Object context = null)
		{
			var category = Category.GAME.ToString();
			Warn(verbosity, category, message, context);
		}

		public static void Warn(string category, string message, Object context = null)
		{
			Warn(LogVerbosity.DEBUG, category, message, context);
		}

		[Conditional(UNITY_EDITOR)]
		public static void WarnEditor(string category, string message, Object context = null)
		{
			Warn(LogVerbosity.DEBUG, category, message, context);
		}

        public static void Warn(LogVerbosity verbosity, string category, string message, Object context = null)
        {
            WarnInternal(verbosity, category, message, context);
        }

		[Conditional(UNITY_EDITOR)]
		public static void WarnEditor(LogVerbosity verbosity, string category, string message, Object context = null)
		{
			WarnInternal(verbosity, category, message, context);
		}

        /// <summary>
        /// Applies the verbosity mapping and filter before writing; with the default filter a DEBUG
        /// warning is shown and a TRACE one is not.
        /// </summary>
        static void WarnInternal(LogVerbosity verbosity, string category, string message, Object context = null)
        {
			verbosity = VerifiedVerbosity(verbosity);
            if (IsVerbosityLevelMet(verbosity))
            {
                Debug.LogWarning(GetPrefix(category) + message, context);
            }
        }

		[Conditional(DEVELOPMENT_BUILD), Conditional(UNITY_EDITOR)]
		public static void WarnNullRef(string category, string parameter, Object context = null)
		{
			Warn(LogVerbosity.DEBUG, category, "Null Ref " + parameter + ".", context);
		}

		[Conditional(DEVELOPMENT_BUILD), Conditional(UNITY_EDITOR)]
		public static void WarnNullRef(LogVerbosity verbosity, string category, string parameter, Object context = null)
		{
			Warn(verbosity, category, "Null Ref " + parameter + ".", context);
		}

		[Conditional(DEVELOPMENT_BUILD), Conditional(UNITY_EDITOR)]
		public static void WarnIfNullRef(string category, Object referenceObj, Object context = null)
		{
			// Comparison uses UnityEngine.Object equality, which also treats destroyed objects as
			// null, so those warn too.
			if (referenceObj == null)
			{
				Warn(LogVerbosity.DEBUG, category, "Null Ref.", context);
			}
		}

		[Conditional(DEVELOPMENT_BUILD), Conditional(UNITY_EDITOR)]
		public static void WarnIfNullRef(LogVerbosity verbosity, string category, Object referenceObj, Object context = null)
		{
			if (referenceObj == null)
			{
				Warn(verbosity, category, "Null Ref.", context);
			}
		}

		[Conditional(DEVELOPMENT_BUILD), Conditional(UNITY_EDITOR)]
		public static void WarnIf(string category, bool condition, string message, Object context = null)
		{
			if (condition)
			{
				Warn(LogVerbosity.DEBUG, category, message, context);
			}
		}

		[Conditional(DEVELOPMENT_BUILD), Conditional(UNITY_EDITOR)]
		public static void WarnIf(LogVerbosity verbosity, string category, bool condition, string message, Object context = null)
		{
			if (condition)
			{
				Warn(verbosity, category, message, context);
			}
		}

		[Conditional(DEVELOPMENT_BUILD), Conditional(UNITY_EDITOR)]
		public static void WarnOnce(string category, string message, Object context = null)
		{
		}

		[Conditional(DEVELOPMENT_BUILD), Conditional(UNITY_EDITOR)]
		public static void WarnOnce(LogVerbosity verbosity, string category, string message, Object context = null)
		{
		}

		[Conditional(DEVELOPMENT_BUILD), Conditional(UNITY_EDITOR)]
		public static void WarnOnce(string category, string id, string message, Object context = null)
		{
		}

		/// <summary>
		/// Only the first two calls per id print. The first prints the message, the second the
		/// "[Multiple: id]" form, and later ones only raise the count. Calls below the verbosity
		/// level are neither printed nor counted.
		/// </summary>
		[Conditional(DEVELOPMENT_BUILD), Conditional(UNITY_EDITOR)]
		public static void WarnOnce(LogVerbosity verbosity, string category, string id, string message, Object context = null)
		{
			verbosity = VerifiedVerbosity(verbosity);
			if(!IsVerbosityLevelMet(verbosity))
			{
				return;
			}
			if(!WarnOnceIDCounts.ContainsKey(id))
			{
				WarnOnceIDCounts.Add(id, 1);
				Warn(verbosity, category, message, context);
			}
			else
			{	
				if (WarnOnceIDCounts[id] == 1)
				{
					Warn(verbosity, category, string.Format(MultipleCallsFormat, id, message), context);
				}
				WarnOnceIDCounts[id]++;
			}
		}

        /// <summary>
        /// Sends one Analytics custom event named after the type, with a single parameter keyed by
        /// the message text and holding obj. Error and Exception types are also printed through
        /// Error under GAME.
        /// </summary>
        public static void Remote(RemoteMessageType type, string message, object obj = null)
        {
            Dictionary<string, object> analyticsEventData = new Dictionary<string, object>(1);
            analyticsEventData.Add(message, obj);

            if (type == RemoteMessageType.Exception || type == RemoteMessageType.Error)
			{
                Log.Error(type + ": " + message + "\n" + (obj != null ? obj.ToString() : string.Empty));
            }
            Analytics.CustomEvent(type.ToString(), analyticsEventData);
        }

        public static void Remote(RemoteMessageType type, params KeyValuePair<string, object>[] keypairs)
        {
            // A null or empty array sends nothing.
            if( keypairs.IsNullOrEmpty() )
            {
                return;
            }

			Dictionary<string, object> analyticsEventData = new Dictionary<string, object>(keypairs.Length);
			foreach(var kvp in keypairs)
			{
				// Repeated keys go through AddOrUpdate rather than Dictionary.Add, which would
				// throw on a duplicate.
				analyticsEventData.AddOrUpdate(kvp.Key, kvp.Value);
			}

            Analytics.CustomEvent(type.ToString(), analyticsEventData);
        }

        /// <summary>
        /// Errors skip the verbosity filter and have no Conditional attribute, so they print in
        /// every build; the default category is the name "GAME".
        /// </summary>
        public static void Error(string message, Object context = null)
        {
			string category = System.Enum.GetName(typeof(Category), Category.GAME);
			Error(category, message, context);
        }

        public static void Error(string category, string message, Object context = null)
        {
            Debug.LogError(GetPrefix(category) + message, context);
        }

		public static void ErrorNullRef(string category, string parameter, Object context = null)
		{
			Error(category, "Null Ref " + parameter + ".", context);
		}

		public static void ErrorIfNullRef(string category, Object referenceObj, Object context = null)
		{
			if (referenceObj == null)
			{
				Error(category, "Null Ref.", context);
			}
		}

		public static void ErrorIf(string category, bool condition, string message, Object context = null)
		{
			if (condition)
			{
				Error(category, message, context);
			}
		}

		public static void ErrorOnce(string category, string message, Object context = null)
		{
			// The id is the hash of category plus message, so repeats of the same pair share one
			// counter.
			ErrorOnce(category, (category + message).GetHashCode().ToString(), message, context);
		}

		/// <summary>
		/// Counts the same way as WarnOnce but without a verbosity check. The first call prints,
		/// the second prints with the "[Multiple: id]" prefix, and later calls only count; three
		/// calls leave the count at 3.
		/// </summary>
		public static void ErrorOnce(string category, string id, string message, Object context = null)
		{
			if(false == ErrorOnceIDCounts.ContainsKey(id))
			{
				ErrorOnceIDCounts.Add(id, 1);
				Error(category, message, context);
			}
			else
			{
				if (ErrorOnceIDCounts[id] == 1)
				{
					Error(category, string.Format(MultipleCallsFormat, id, message), context);
				}
				ErrorOnceIDCounts[id]++;
			}
		}            
        [Conditional(DEVELOPMENT_BUILD)]
        public static void Assert(bool isConditionTrue, string category, string message, Object context = null)
        {
        }

        /// <summary>
        /// Editor only: writes a warning under category "Application", then Debug.Break pauses play
        /// mode.
        /// </summary>
        [Conditional(UNITY_EDITOR)]
        public static void Break(string category, string message, Object context = null)
        {
            Warn("Application", "Breaking... " + message, context);
            Debug.Break();
        }

        [Conditional(UNITY_EDITOR)]
        public static void BreakIf(bool isConditionTrue, string category, string message, Object context = null)
        {
            if (isConditionTrue)
            {
                Warn("Application", "Breaking... " + message, context);
                Debug.Break();
            }
        }

        /// <summary>
        /// Lazy singleton: the first access creates the instance and runs OnInitialise on it.
        /// </summary>
        static Log Instance
        {
            get
            {
                if (_instance != null)
                    return _instance;
                _instance = new Log();
                _instance.OnInitialise();
                return _instance;
            }
        }

        void OnTimeSlice()
        {

        }

        void OnPlaymodeChanged()
        {
            OnInitialise();
        }

		/// <summary>
		/// UpdateHandler runs OnTimeSlice once _timeSince exceeds this value, which happens on
		/// every 101st call.
		/// </summary>
		const int _timeSliceInterval = 100;
		static int _timeSince = 0;
		public string _lastException;

		static Log _instance;

        void OnInitialise()
        {
            _timeSince = 0;
            // Removing before adding keeps repeated initialisation from subscribing the handler
            // twice; removing a handler that is absent does nothing.
            Application.logMessageReceived -= ExceptionHandler;
            Application.logMessageReceived += ExceptionHandler;
        }

        void ExceptionHandler(string logString, string stackTrace, LogType type)
        {
            if (type != LogType.Exception)
            {
                return;
            }
        }

        void UpdateHandler()
        {
            // The counter goes from 1 to 101; at 101 it resets to 0 and OnTimeSlice runs.
            _timeSince++;
            if (_timeSince > _timeSliceInterval)
            {
                _timeSince = 0;
                OnTimeSlice();
            }
        }
    }
}
