// Stand-in for the part of SimpleJSON (third-party JSON library) that the tree's JSONClass needs and the tree lacks: the
// JSONNode base (the members JSONClass overrides, Escape, Parse) and JSONLazyCreator. Nothing uses JSONClass or parses
// JSON through it (JSON.Parse has no caller), so there is no parser, and no array or value nodes.
using System;
using System.Collections.Generic;
using System.IO;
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

        /// <summary>No parser here (see the top of the file).</summary>
        public static JSONNode Parse(string aJSON)
        {
            throw new NotSupportedException("SimpleJSON parsing is not part of the stand-in");
        }
    }

    /// <summary>What reading a missing key of a JSONClass gives: a node that stands for nothing.</summary>
    public class JSONLazyCreator : JSONNode
    {
        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
        }
    }
}
