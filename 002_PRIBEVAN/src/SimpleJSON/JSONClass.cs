/*
 * A JSON object node: its named children live in one Dictionary and can be read or written by key
 * or by position in the dictionary's enumeration order. It writes itself out as compact JSON text,
 * as indented JSON text, or in a tagged binary form. JSON.Parse is a shortcut to JSONNode.Parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SimpleJSON
{
    public class JSONClass : JSONNode, IEnumerable
    {
        /// <summary>
        /// Type byte written first by Serialize to mark the data as an object node.
        /// </summary>
        private const byte ClassTag = 2;

        private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                if (m_Dict.TryGetValue(aKey, out node))
                    return node;
                // A missing key yields a new JSONLazyCreator tied to this object and key instead
                // of null; the getter itself does not add the key.
                return new JSONLazyCreator(this, aKey);
            }
            set
            {
                m_Dict[aKey] = value;
            }
        }

        /// <summary>
        /// Positions follow the dictionary's enumeration order and are found by walking it with
        /// ElementAt. Out-of-range indices read as null, and writes to them are ignored.
        /// </summary>
        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return null;
                return m_Dict.ElementAt(aIndex).Value;
            }
            set
            {
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return;
                var key = m_Dict.ElementAt(aIndex).Key;
                m_Dict[key] = value;
            }
        }

        public override int Count
        {
            get { return m_Dict.Count; }
        }

        /// <summary>
        /// A null or empty key gets a fresh Guid string as its key, so the item is kept under a
        /// unique name; any other key replaces an existing entry.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem)
        {
            if (string.IsNullOrEmpty(aKey))
            {
                m_Dict.Add(Guid.NewGuid().ToString(), aItem);
                return;
            }
            m_Dict[aKey] = aItem;
        }

        public override JSONNode Remove(string aKey)
        {
            JSONNode removed;
            // An absent key gives null rather than an exception.
            if (!m_Dict.TryGetValue(aKey, out removed))
                return null;
            m_Dict.Remove(aKey);
            return removed;
        }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_Dict.Count)
                return null;
            var entry = m_Dict.ElementAt(aIndex);
            m_Dict.Remove(entry.Key);
            return entry.Value;
        }

        public override JSONNode Remove(JSONNode aNode)
        {
            try
            {
                // Matches the first entry whose value equals aNode by the == operator. When none
                // matches, First throws and the catch returns null.
                var entry = m_Dict.Where(k => k.Value == aNode).First();
                m_Dict.Remove(entry.Key);
                return aNode;
            }
            catch
            {
                return null;
            }
        }

        public override IEnumerable<JSONNode> Childs
        {
            get
            {
                foreach (var pair in m_Dict)
                    yield return pair.Value;
            }
        }

        /// <summary>
        /// Yields KeyValuePair&lt;string, JSONNode&gt; items as object, unlike Childs, which yields
        /// only the values.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (var pair in m_Dict)
                yield return pair;
        }

        public override string ToString()
        {
            string result = "{";
            foreach (var pair in m_Dict)
            {
                // "{" alone has length 1, and after the first entry the string is longer than 2,
                // so ", " goes before every entry except the first.
                if (result.Length > 2)
                    result += ", ";
                result += "\"" + Escape(pair.Key) + "\":" + pair.Value.ToString();
            }
            result += "}";
            return result;
        }

        public override string ToString(string aPrefix)
        {
            string result = "{ ";
            foreach (var pair in m_Dict)
            {
                if (result.Length > 3)
                    result += ", ";
                // Each entry goes on its own line, indented by the prefix plus three spaces, and
                // nested nodes receive that longer prefix.
                result += "\n" + aPrefix + "   ";
                result += "\"" + Escape(pair.Key) + "\" : " + pair.Value.ToString(aPrefix + "   ");
            }
            result += "\n" + aPrefix + "}";
            return result;
        }

        /// <summary>
        /// Layout: the tag byte, the entry count as a 4-byte int, then for each entry the key as a
        /// BinaryWriter length-prefixed string followed by the child's own serialization.
        /// </summary>
        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write(ClassTag);
            aWriter.Write(m_Dict.Count);
            foreach (string key in m_Dict.Keys)
            {
                aWriter.Write(key);
                m_Dict[key].Serialize(aWriter);
            }
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
