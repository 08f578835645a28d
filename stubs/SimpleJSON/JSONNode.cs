// Stand-in for the parts of SimpleJSON (third-party JSON library) that the tree lacks: JSONNode (the base of the tree's JSONClass), JSONArray, JSONData, JSONLazyCreator and the parser.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// A JSON value. Objects are the tree's JSONClass (found by name, since it is compiled into
    /// the game's assembly), arrays are JSONArray and strings, numbers, booleans and null are
    /// JSONData.
    /// </summary>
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

        /// <summary>The text of a value node (empty for objects and arrays).</summary>
        public virtual string Value
        {
            get { return string.Empty; }
            set { }
        }

        public virtual void Add(string aKey, JSONNode aItem)
        {
        }

        public virtual void Add(JSONNode aItem)
        {
            Add(string.Empty, aItem);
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

        public override string ToString()
        {
            return "JSONNode";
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

        /// <summary>Parses JSON text; throws on malformed input.</summary>
        public static JSONNode Parse(string aJSON)
        {
            int index = 0;
            var node = ParseValue(aJSON ?? string.Empty, ref index);
            SkipWhitespace(aJSON, ref index);
            if (index != aJSON.Length)
                throw new FormatException("JSON parse: unexpected text at " + index);
            return node;
        }

        /// <summary>A new, empty JSONClass (the object node compiled into the game's assembly).</summary>
        internal static JSONNode CreateObject()
        {
            if (s_ObjectType == null)
            {
                s_ObjectType = AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetType("SimpleJSON.JSONClass", false))
                    .FirstOrDefault(t => t != null && typeof(JSONNode).IsAssignableFrom(t));
                if (s_ObjectType == null)
                    throw new InvalidOperationException("SimpleJSON.JSONClass is not loaded");
            }
            return (JSONNode)Activator.CreateInstance(s_ObjectType);
        }

        static Type s_ObjectType;

        static void SkipWhitespace(string text, ref int index)
        {
            while (index < text.Length && char.IsWhiteSpace(text[index])) index++;
        }

        static JSONNode ParseValue(string text, ref int index)
        {
            SkipWhitespace(text, ref index);
            if (index >= text.Length)
                throw new FormatException("JSON parse: unexpected end");
            char c = text[index];
            if (c == '{')
            {
                var node = CreateObject();
                index++;
                SkipWhitespace(text, ref index);
                if (index < text.Length && text[index] == '}') { index++; return node; }
                while (true)
                {
                    SkipWhitespace(text, ref index);
                    string key = ParseString(text, ref index);
                    SkipWhitespace(text, ref index);
                    Expect(text, ref index, ':');
                    node.Add(key, ParseValue(text, ref index));
                    SkipWhitespace(text, ref index);
                    if (index < text.Length && text[index] == ',') { index++; continue; }
                    Expect(text, ref index, '}');
                    return node;
                }
            }
            if (c == '[')
            {
                var array = new JSONArray();
                index++;
                SkipWhitespace(text, ref index);
                if (index < text.Length && text[index] == ']') { index++; return array; }
                while (true)
                {
                    array.Add(ParseValue(text, ref index));
                    SkipWhitespace(text, ref index);
                    if (index < text.Length && text[index] == ',') { index++; continue; }
                    Expect(text, ref index, ']');
                    return array;
                }
            }
            if (c == '"')
                return new JSONData(ParseString(text, ref index));
            int start = index;
            while (index < text.Length && ",}] \t\r\n".IndexOf(text[index]) < 0) index++;
            string token = text.Substring(start, index - start);
            double number;
            if (token == "true" || token == "false" || token == "null"
                || double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return new JSONData(token) { IsString = false };
            throw new FormatException("JSON parse: unexpected '" + token + "' at " + start);
        }

        static void Expect(string text, ref int index, char c)
        {
            if (index >= text.Length || text[index] != c)
                throw new FormatException("JSON parse: expected '" + c + "' at " + index);
            index++;
        }

        static string ParseString(string text, ref int index)
        {
            Expect(text, ref index, '"');
            var result = new StringBuilder();
            while (index < text.Length && text[index] != '"')
            {
                char c = text[index++];
                if (c != '\\' || index >= text.Length)
                {
                    result.Append(c);
                    continue;
                }
                char e = text[index++];
                switch (e)
                {
                    case 'n': result.Append('\n'); break;
                    case 'r': result.Append('\r'); break;
                    case 't': result.Append('\t'); break;
                    case 'b': result.Append('\b'); break;
                    case 'f': result.Append('\f'); break;
                    case 'u':
                        result.Append((char)int.Parse(text.Substring(index, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                        index += 4;
                        break;
                    default: result.Append(e); break;
                }
            }
            Expect(text, ref index, '"');
            return result.ToString();
        }
    }

    public class JSONArray : JSONNode
    {
        const byte ArrayTag = 1;
        readonly List<JSONNode> m_List = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get { return aIndex < 0 || aIndex >= m_List.Count ? new JSONLazyCreator(this) : m_List[aIndex]; }
            set
            {
                if (aIndex < 0 || aIndex >= m_List.Count) m_List.Add(value);
                else m_List[aIndex] = value;
            }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this); }
            set { m_List.Add(value); }
        }

        public override int Count
        {
            get { return m_List.Count; }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            m_List.Add(aItem);
        }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_List.Count) return null;
            var removed = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return removed;
        }

        public override JSONNode Remove(JSONNode aNode)
        {
            m_List.Remove(aNode);
            return aNode;
        }

        public override IEnumerable<JSONNode> Childs
        {
            get { return m_List.ToArray(); }
        }

        public override string ToString()
        {
            return "[" + string.Join(", ", m_List.Select(n => n.ToString())) + "]";
        }

        public override string ToString(string aPrefix)
        {
            var result = new StringBuilder("[ ");
            for (int i = 0; i < m_List.Count; i++)
            {
                if (i > 0) result.Append(", ");
                result.Append("\n").Append(aPrefix).Append("   ").Append(m_List[i].ToString(aPrefix + "   "));
            }
            return result.Append("\n").Append(aPrefix).Append("]").ToString();
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write(ArrayTag);
            aWriter.Write(m_List.Count);
            foreach (var node in m_List) node.Serialize(aWriter);
        }
    }

    /// <summary>A string, number, boolean or null.</summary>
    public class JSONData : JSONNode
    {
        const byte ValueTag = 3;
        string m_Data;

        public JSONData(string aData)
        {
            m_Data = aData;
        }

        /// <summary>False for numbers, booleans and null (written without quotes).</summary>
        public bool IsString { get; set; } = true;

        public override string Value
        {
            get { return m_Data; }
            set { m_Data = value; }
        }

        public override string ToString()
        {
            return IsString ? "\"" + Escape(m_Data) + "\"" : m_Data;
        }

        public override string ToString(string aPrefix)
        {
            return ToString();
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write(ValueTag);
            aWriter.Write(m_Data ?? string.Empty);
        }
    }

    /// <summary>
    /// What reading a missing key or index gives: it stands for nothing until something is
    /// stored through it, and then it puts a new node into its parent at that key.
    /// </summary>
    public class JSONLazyCreator : JSONNode
    {
        JSONNode m_Node;
        readonly string m_Key;

        public JSONLazyCreator(JSONNode aNode)
        {
            m_Node = aNode;
        }

        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            m_Node = aNode;
            m_Key = aKey;
        }

        void Set(JSONNode aVal)
        {
            if (m_Node == null) return;
            if (m_Key == null) m_Node.Add(aVal);
            else m_Node.Add(m_Key, aVal);
            m_Node = null;
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set
            {
                var node = CreateObject();
                node.Add(aKey, value);
                Set(node);
            }
        }

        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
            set
            {
                var array = new JSONArray();
                array.Add(value);
                Set(array);
            }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            var node = CreateObject();
            node.Add(aKey, aItem);
            Set(node);
        }

        public override string ToString()
        {
            return string.Empty;
        }
    }
}
