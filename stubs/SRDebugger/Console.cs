// Stand-in for SRDebugger's console service (SRDebugger.Internal.Service.Console, SRDebugger.Services.IConsoleService): records the Unity log as console entries.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SRDebugger.Services
{
    public interface IConsoleService
    {
        IReadOnlyList<ConsoleEntry> Entries { get; }
    }

    public class ConsoleEntry
    {
        public LogType LogType;
        public string Message;
        public string StackTrace;
        /// <summary>How many times this entry came in a row (repeats are collapsed).</summary>
        public int Count = 1;
    }

    /// <summary>A bug report (named by the tree's bug report service interface; no reports are sent here).</summary>
    public class BugReport
    {
    }

    public enum PinAlignment { TopLeft, TopRight, BottomLeft, BottomRight, CenterLeft, CenterRight, TopCenter, BottomCenter }

    sealed class ConsoleService : IConsoleService, IReadOnlyList<ConsoleEntry>
    {
        const int MaxEntries = 1000;
        readonly List<ConsoleEntry> _entries = new List<ConsoleEntry>();

        internal ConsoleService()
        {
            Application.logMessageReceived += OnLog;
        }

        public IReadOnlyList<ConsoleEntry> Entries => this;

        public int Count => _entries.Count;

        public ConsoleEntry this[int index] => _entries[index];

        void OnLog(string condition, string stackTrace, LogType type)
        {
            var last = _entries.Count > 0 ? _entries[_entries.Count - 1] : null;
            if (last != null && last.LogType == type && last.Message == condition && last.StackTrace == stackTrace)
            {
                last.Count++;
                return;
            }
            _entries.Add(new ConsoleEntry { LogType = type, Message = condition, StackTrace = stackTrace });
            if (_entries.Count > MaxEntries)
                _entries.RemoveAt(0);
        }

        public IEnumerator<ConsoleEntry> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace SRDebugger.Internal
{
    public static class Service
    {
        static Services.IConsoleService s_Console;

        static Service()
        {
            // the engine reset drops the log listeners: a new console listens again
            Engine.Resetting += () => s_Console = null;
        }

        public static Services.IConsoleService Console
        {
            get { return s_Console ?? (s_Console = new Services.ConsoleService()); }
        }
    }

    /// <summary>An option of the debug panel (named by the tree's pinned-UI service interface).</summary>
    public sealed class OptionDefinition
    {
    }
}
