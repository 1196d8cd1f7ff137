/*
 * Represents a JSON object as a string-keyed dictionary of child nodes, reachable by key, by
 * position or by value. Reading a child by key or through Childs writes that key onto the child,
 * so a fetched child carries its own name. Both ToString forms and Serialize recurse into every
 * child, so nested objects are written in one pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using UnityEngine;

namespace SimpleJSON
{
    public class JSONClass : JSONNode, IEnumerable
    {
        public Dictionary<string,JSONNode> m_Dict = new Dictionary<string,JSONNode>();

        public JSONClass()
        {
        }

		/// <summary>
		/// A missing key yields a JSONLazyCreator tied to this object and key, not null; the setter
		/// overwrites an existing key or adds a new one.
		/// </summary>
		public override JSONNode this[string aKey]
        {
            get
            {
                if (m_Dict.ContainsKey(aKey))
                {
					var child = m_Dict[aKey];
					child.Key = aKey;
					return child;
				}
                else
                    return new JSONLazyCreator(this, aKey);

            }
            set
            {
                if (m_Dict.ContainsKey(aKey))
                    m_Dict[aKey] = value;
                else
                    m_Dict.Add(aKey,value);
            }
        }
		
		/// <summary>
		/// The index follows the dictionary's enumeration order through ElementAt, a linear walk;
		/// out-of-range reads give null and out-of-range writes are ignored.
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
				string key = m_Dict.ElementAt(aIndex).Key;
				m_Dict[key] = value;
			}
		}

        public override int Count
        {
            get { return m_Dict.Count; }
        }

        /// <summary>
        /// A null or empty key is replaced by a fresh GUID string, so each unkeyed item gets its
        /// own entry; an existing key is overwritten.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem)
        {
            if (!string.IsNullOrEmpty(aKey))
            {
                if (m_Dict.ContainsKey(aKey))
                    m_Dict[aKey] = aItem;
				else
					m_Dict.Add(aKey,aItem);
			}
			else
				m_Dict.Add( Guid.NewGuid().ToString() ,aItem);
		}
		
		public override JSONNode Remove(string aKey)
		{
			if (!m_Dict.ContainsKey(aKey))
				return null;
			JSONNode tmp = m_Dict[aKey];
			m_Dict.Remove(aKey);
			return tmp;
        }

		public override JSONNode Remove(int aIndex)
		{
			if (aIndex < 0 || aIndex >= m_Dict.Count)
				return null;
			var item = m_Dict.ElementAt(aIndex);
			m_Dict.Remove(item.Key);
			return item.Value;
		}
		
		/// <summary>
		/// First throws when no entry's value equals aNode by ==, and the catch turns that into a
		/// null result.
		/// </summary>
		public override JSONNode Remove(JSONNode aNode) 
		{
			try
			{
				var item = m_Dict.Where(k => k.Value == aNode).First();
				m_Dict.Remove(item.Key);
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
				foreach(KeyValuePair<string, JSONNode> N in m_Dict) 
				{
					N.Value.Key = N.Key;
					yield return N.Value;
				}
			}
        }
        /// <summary>
        /// Yields raw KeyValuePair entries rather than JSONNode values, and logs each one.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach(KeyValuePair<string, JSONNode> N in m_Dict) {
				Debug.Log ("jjjjj" + N);
				yield return N;
			} 
        }
        public override string ToString()
        {
            string result = "{";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                // After "{" the length is 1, so the first entry gets no separator; appending "a":1
                // makes it 6, so every later entry is preceded by ", ".
                if (result.Length > 2)
                    result += ", ";
                result += "\"" + Escape(N.Key) + "\":" + N.Value.ToString();
            }
            result += "}";
            return result;
        }
        public override string ToString(string aPrefix)
        {
            string result = "{ ";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                // Starting from "{ " (length 2), this is true only once an entry has been
                // appended.
                if (result.Length > 3)
                    result += ", ";
                result += "\n" + aPrefix + "   ";
                result += "\"" + Escape(N.Key) + "\" : " + N.Value.ToString(aPrefix + "   ");
            }
            result += "\n" + aPrefix + "}";
            return result;
        }
        public override void Serialize(System.IO.BinaryWriter aWriter)
        {
            // Layout: the Class tag byte, the entry count as an int, then each key string followed
            // by that child's own serialized form; a reader must consume them in this order.
            aWriter.Write((byte)JSONBinaryTag.Class);
            aWriter.Write(m_Dict.Count);
            foreach(string K in m_Dict.Keys)
            {
                aWriter.Write(K);
                m_Dict[K].Serialize(aWriter);
            }
        }
    }
}
