// Stand-in for GConsole (third-party in-game developer console asset): a working command registry that evaluates typed lines.
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Commands are registered with a word and a function taking the rest of the typed line.
/// <see cref="Eval"/> splits a typed line into the command word and its argument, runs the
/// command and returns its answer. The host sends every console line it reads to Eval.
/// </summary>
public static class GConsole
{
    class Command
    {
        public string Name;
        public string Description;
        public string HelpText;
        public Func<string, string> Method;
        public string[] Suggestions;
    }

    static readonly Dictionary<string, Command> s_Commands = new Dictionary<string, Command>(StringComparer.OrdinalIgnoreCase);

    static GConsole()
    {
        // the commands belong to the objects a reset of the stand-in engine destroys
        UnityEngine.Engine.Resetting += () => s_Commands.Clear();
    }

    /// <summary>Registers (or replaces) a command.</summary>
    public static void AddCommand(string command, string description, Func<string, string> method, string helpText = null, IEnumerable<string> suggestions = null)
    {
        if (string.IsNullOrEmpty(command) || method == null)
        {
            UnityEngine.Debug.LogWarning("GConsole: command needs a name and a method");
            return;
        }
        s_Commands[command] = new Command
        {
            Name = command,
            Description = description,
            HelpText = helpText,
            Method = method,
            Suggestions = suggestions == null ? new string[0] : suggestions.ToArray()
        };
    }

    /// <summary>Removes a command; true if it was registered.</summary>
    public static bool RemoveCommand(string command)
    {
        return command != null && s_Commands.Remove(command);
    }

    /// <summary>
    /// Evaluates one typed line: the first word names the command, the rest (trimmed) is passed
    /// to it. Returns the command's answer (empty when it returns null), or an error text for an
    /// empty line or an unknown command. An exception thrown by the command is returned as text.
    /// </summary>
    public static string Eval(string line)
    {
        line = (line ?? string.Empty).Trim();
        if (line.Length == 0)
            return "Error: no command given";

        int space = line.IndexOfAny(new[] { ' ', '\t' });
        string word = space < 0 ? line : line.Substring(0, space);
        string argument = space < 0 ? string.Empty : line.Substring(space + 1).Trim();

        Command command;
        if (!s_Commands.TryGetValue(word, out command))
            return "Error: unknown command '" + word + "'";

        try
        {
            return command.Method(argument) ?? string.Empty;
        }
        catch (Exception e)
        {
            return "Error: command '" + word + "' failed: " + e.Message;
        }
    }

    /// <summary>Names of the registered commands, sorted.</summary>
    public static string[] CommandNames
    {
        get { return s_Commands.Keys.OrderBy(k => k, StringComparer.OrdinalIgnoreCase).ToArray(); }
    }
}
