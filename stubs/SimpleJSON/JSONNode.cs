// Stand-in for the part of SimpleJSON (third-party JSON library) that the tree's JSONClass needs and the tree lacks: the
// JSONNode base (the members JSONClass overrides, Escape), the parser its JSON.Parse calls with the array and value
// nodes it reads, and JSONLazyCreator.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace SimpleJSON
{
    /// <summary>A JSON value; objects are the tree's JSONClass.</summary>
    public abstract class JSONNode
    {
        public virtual JSONNode this[string aKey]
        {
            get { return null; }
            set { }
        }

        public virtual JSONNode this[int aIndex]
        {
            get { return null; }
            set { }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public virtual void Add(string aKey, JSONNode aItem)
        {
        }

        public virtual JSONNode Remove(string aKey)
        {
            return null;
        }

        public virtual JSONNode Remove(int aIndex)
        {
            return null;
        }

        public virtual JSONNode Remove(JSONNode aNode)
        {
            return aNode;
        }

        public virtual IEnumerable<JSONNode> Childs
        {
            get { yield break; }
        }

        public virtual string ToString(string aPrefix)
        {
            return ToString();
        }

        public virtual void Serialize(BinaryWriter aWriter)
        {
        }

        /// <summary>Escapes quotes, backslashes and control characters for a JSON string.</summary>
        public static string Escape(string aText)
        {
            var result = new StringBuilder();
            foreach (char c in aText ?? string.Empty)
            {
                switch (c)
                {
                    case '\\': result.Append("\\\\"); break;
                    case '\"': result.Append("\\\""); break;
                    case '\n': result.Append("\\n"); break;
                    case '\r': result.Append("\\r"); break;
                    case '\t': result.Append("\\t"); break;
                    case '\b': result.Append("\\b"); break;
                    case '\f': result.Append("\\f"); break;
                    default: result.Append(c); break;
                }
            }
            return result.ToString();
        }

        /// <summary>Parses JSON text (objects become the tree's JSONClass); throws on malformed input.</summary>
        public static JSONNode Parse(string aJSON)
        {
            int index = 0;
            var node = ParseValue(aJSON, ref index);
            SkipWhitespace(aJSON, ref index);
            if (index != aJSON.Length) throw new FormatException("JSON parse: unexpected text at " + index);
            return node;
        }

        static void SkipWhitespace(string text, ref int index)
        {
            while (index < text.Length && char.IsWhiteSpace(text[index])) index++;
        }

        static JSONNode ParseValue(string text, ref int index)
        {
            SkipWhitespace(text, ref index);
            if (index >= text.Length) throw new FormatException("JSON parse: unexpected end");
            char c = text[index];
            if (c == '{' || c == '[')
            {
                // JSONClass is compiled into the game's assembly, so it is found by name.
                var node = c == '[' ? new JSONArray() : (JSONNode)Activator.CreateInstance(AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetType("SimpleJSON.JSONClass", false)).First(t => t != null));
                char close = c == '{' ? '}' : ']';
                index++;
                SkipWhitespace(text, ref index);
                if (index < text.Length && text[index] == close) { index++; return node; }
                while (true)
                {
                    string key = string.Empty;
                    if (c == '{')
                    {
                        SkipWhitespace(text, ref index);
                        // Keys must be quoted here, while the real SimpleJSON parser also accepts
                        // unquoted keys.
                        key = ParseString(text, ref index);
                        SkipWhitespace(text, ref index);
                        Expect(text, ref index, ':');
                    }
                    node.Add(key, ParseValue(text, ref index));
                    SkipWhitespace(text, ref index);
                    if (index < text.Length && text[index] == ',') { index++; continue; }
                    Expect(text, ref index, close);
                    return node;
                }
            }
            if (c == '"') return new JSONData(ParseString(text, ref index));
            int start = index;
            while (index < text.Length && ",}] \t\r\n".IndexOf(text[index]) < 0) index++;
            string token = text.Substring(start, index - start);
            if (token == "true" || token == "false" || token == "null" || double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                return new JSONData(token) { IsString = false };
            // A bare token other than a number, true, false or null throws here, while the real
            // SimpleJSON parser keeps it as a value.
            throw new FormatException("JSON parse: unexpected '" + token + "' at " + start);
        }

        static void Expect(string text, ref int index, char c)
        {
            if (index >= text.Length || text[index] != c) throw new FormatException("JSON parse: expected '" + c + "' at " + index);
            index++;
        }

        static string ParseString(string text, ref int index)
        {
            Expect(text, ref index, '"');
            var result = new StringBuilder();
            while (index < text.Length && text[index] != '"')
            {
                char ch = text[index++];
                if (ch != '\\' || index >= text.Length) { result.Append(ch); continue; }
                char e = text[index++];
                switch (e)
                {
                    case 'n': result.Append('\n'); break;
                    case 'r': result.Append('\r'); break;
                    case 't': result.Append('\t'); break;
                    case 'b': result.Append('\b'); break;
                    case 'f': result.Append('\f'); break;
                    case 'u': result.Append((char)int.Parse(text.Substring(index, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture)); index += 4; break;
                    default: result.Append(e); break;
                }
            }
            Expect(text, ref index, '"');
            return result.ToString();
        }
    }

    /// <summary>An array the parser reads.</summary>
    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> m_List = new List<JSONNode>();

        /// <summary>
        /// Assigning by index falls to the base setter and is ignored here, while the real
        /// JSONArray stores the node and adds it when the index is out of range.
        /// </summary>
        public override JSONNode this[int aIndex] => aIndex >= 0 && aIndex < m_List.Count ? m_List[aIndex] : null;
        public override int Count => m_List.Count;
        public override IEnumerable<JSONNode> Childs => m_List.ToArray();
        public override void Add(string aKey, JSONNode aItem) => m_List.Add(aItem);
        public override string ToString() => "[" + string.Join(", ", m_List) + "]";
        public override string ToString(string aPrefix) => "[ " + string.Join(", ", m_List.Select(n => "\n" + aPrefix + "   " + n.ToString(aPrefix + "   "))) + "\n" + aPrefix + "]";

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)1);
            aWriter.Write(m_List.Count);
            foreach (var node in m_List) node.Serialize(aWriter);
        }
    }

    /// <summary>A string, number, boolean or null the parser reads.</summary>
    public class JSONData : JSONNode
    {
        string m_Data;

        public JSONData(string aData)
        {
            m_Data = aData;
        }

        /// <summary>False for numbers, booleans and null (written without quotes).</summary>
        public bool IsString { get; set; } = true;
        public override string ToString() => IsString ? "\"" + Escape(m_Data) + "\"" : m_Data;
        public override string ToString(string aPrefix) => ToString();

        public override void Serialize(BinaryWriter aWriter)
        {
            // Numbers and booleans are written here as text under the value tag, while the real
            // JSONData writes them with their own integer, float, double or boolean tags.
            aWriter.Write((byte)3);
            aWriter.Write(m_Data ?? string.Empty);
        }
    }

    /// <summary>What reading a missing key of a JSONClass gives: a node that stands for nothing.</summary>
    public class JSONLazyCreator : JSONNode
    {
        /// <summary>
        /// Both arguments are dropped, so assigning through this node stores nothing, while the
        /// real JSONLazyCreator keeps the parent and key and adds the value to the parent on
        /// assignment.
        /// </summary>
        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
        }
    }
}
