// Stand-in for SRDebugger's panel (third-party debug panel): its system information tab and its options tab, reached
// here from the host's input lines instead of a window.
using System;
using System.Globalization;
using System.Linq;

namespace SRDebugger
{
    public static class OptionsPanel
    {
        /// <summary>The information tab: refreshes the fillers and lists a category as "TITLE: VALUE" lines.</summary>
        public static string Info(string category)
        {
            SRDebug.Instance.RefreshSystemInfoFillers();
            var entries = SRDebug.Instance.GetSystemInfo(category);
            return entries.Count == 0 ? "No system information in '" + category + "'" : string.Join(Environment.NewLine, entries.Select(e => e.Title + ": " + e.Value));
        }

        /// <summary>The options tab: sets the options' property of that name to the value, or presses its method's button.</summary>
        public static string Set(object options, string member, string value)
        {
            var type = options.GetType();
            var property = type.GetProperty(member);
            var method = type.GetMethod(member, Type.EmptyTypes);
            try
            {
                if (property != null)
                {
                    var t = property.PropertyType;
                    if (value != null) property.SetValue(options, t.IsEnum ? Enum.Parse(t, value, true) : Convert.ChangeType(value, t, CultureInfo.InvariantCulture));
                    return member + " = " + property.GetValue(options);
                }
                if (method == null) return "No option '" + member + "'";
                method.Invoke(options, null);
                return member + " done";
            }
            catch (Exception e)
            {
                return "Option '" + member + "' failed: " + (e.InnerException ?? e).Message;
            }
        }
    }
}
