// Stand-in for SRDebug and IDebugService (SRDebugger, third-party debug panel): the debug service the game calls; there is no panel UI here, so it keeps the system information and logs the requests.
using System;
using System.Collections.Generic;
using SRDebugger;
using SRDebugger.Services;
using UnityEngine;

public static class SRDebug
{
    static IDebugService s_Instance;

    static SRDebug()
    {
        Engine.Resetting += () => s_Instance = null;
    }

    /// <summary>The debug service (made on first use, as after Init).</summary>
    public static IDebugService Instance
    {
        get
        {
            Init();
            return s_Instance;
        }
    }

    public static void Init()
    {
        if (s_Instance != null)
            return;
        s_Instance = new DebugService();
        // the console starts recording the log from here on
        _ = SRDebugger.Internal.Service.Console;
    }
}

namespace SRDebugger
{
    public interface IDebugService
    {
        /// <summary>There is no panel here: nothing to hide.</summary>
        void HideDebugPanel();

        /// <summary>Opens the bug report sheet; here there is no reporter, so onComplete gets false at once.</summary>
        void ShowBugReportSheet(Action<bool> onComplete = null, bool takeScreenshot = true, string descriptionContent = null);

        void AddSystemInfo(InfoEntry entry, string category = "Default");

        /// <summary>Adds a function that fills a category; it runs on RefreshSystemInfoFillers.</summary>
        void AddSystemInfoFiller(Action<bool> infoFiller, string category);

        /// <summary>Runs every filler again (each refills its category from empty).</summary>
        void RefreshSystemInfoFillers();

        /// <summary>The entries of a category (empty for an unknown one).</summary>
        IList<InfoEntry> GetSystemInfo(string category);
    }

    sealed class DebugService : IDebugService
    {
        readonly Dictionary<string, List<InfoEntry>> _info = new Dictionary<string, List<InfoEntry>>();
        readonly List<KeyValuePair<string, Action<bool>>> _fillers = new List<KeyValuePair<string, Action<bool>>>();

        public void HideDebugPanel()
        {
        }

        public void ShowBugReportSheet(Action<bool> onComplete = null, bool takeScreenshot = true, string descriptionContent = null)
        {
            Debug.Log("SRDebugger: bug report sheet requested; no bug reporter here");
            if (onComplete != null) onComplete(false);
        }

        public void AddSystemInfo(InfoEntry entry, string category = "Default")
        {
            List<InfoEntry> entries;
            if (!_info.TryGetValue(category, out entries))
                _info[category] = entries = new List<InfoEntry>();
            entries.RemoveAll(e => e.Title == entry.Title);
            entries.Add(entry);
        }

        public void AddSystemInfoFiller(Action<bool> infoFiller, string category)
        {
            _fillers.Add(new KeyValuePair<string, Action<bool>>(category, infoFiller));
        }

        public void RefreshSystemInfoFillers()
        {
            foreach (var filler in _fillers)
                _info.Remove(filler.Key);
            foreach (var filler in _fillers)
                filler.Value(false);
        }

        public IList<InfoEntry> GetSystemInfo(string category)
        {
            List<InfoEntry> entries;
            return _info.TryGetValue(category, out entries) ? entries.AsReadOnly() : (IList<InfoEntry>)new InfoEntry[0];
        }
    }

    /// <summary>One row of the system information: a title and a value (fixed, or read when asked).</summary>
    public sealed class InfoEntry
    {
        Func<object> _getter;

        public string Title { get; private set; }
        public bool IsPrivate { get; private set; }

        public object Value
        {
            get
            {
                try
                {
                    return _getter();
                }
                catch (Exception e)
                {
                    return "Error (" + e.GetType().Name + ")";
                }
            }
        }

        public static InfoEntry Create(string name, Func<object> getter, bool isPrivate = false)
        {
            return new InfoEntry { Title = name, _getter = getter, IsPrivate = isPrivate };
        }

        public static InfoEntry Create(string name, object value, bool isPrivate = false)
        {
            return new InfoEntry { Title = name, _getter = () => value, IsPrivate = isPrivate };
        }
    }

    public sealed class Settings
    {
        public static Settings Instance { get; } = new Settings();

        public bool IsEnabled { get; set; } = true;
        public bool AutoLoad { get; set; } = true;
    }

    /// <summary>SRDebugger's read-only list interface.</summary>
    public interface IReadOnlyList<T> : IEnumerable<T>
    {
        int Count { get; }
        T this[int index] { get; }
    }

    /// <summary>SRDebugger's ring buffer type (named by the tree's profiler service interface; nothing here fills one).</summary>
    public class CircularBuffer<T>
    {
    }
}
