/*
 * A small JSON reader and node tree. Parse walks the text with one shared index and builds a
 * JSONClass for each brace and a JSONData for every other value. Values are kept as text with a
 * quoted flag and read back through AsFloat and AsBool, which give 0 or false on text that does
 * not parse. A missing key yields a JSONLazyCreator, which equals null and adds the missing
 * objects to the tree only on the first write through it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON
{
    /// <summary>
    /// The leading byte that Serialize writes before a node's data.
    /// </summary>
    public enum JSONBinaryTag
    {
        Class = 2,
        Value = 3,
    }

    /// <summary>
    /// Base of every node. A plain node has no children: reads by key or index give nothing and
    /// writes are ignored.
    /// </summary>
    public class JSONNode
    {
        public string Key;

        public virtual JSONNode this[string aKey] { get { return null; } set { } }
        public virtual JSONNode this[int aIndex] { get { return null; } set { } }
        public virtual int Count { get { return 0; } }
        public virtual void Add(string aKey, JSONNode aItem) { }
        public virtual JSONNode Remove(string aKey) { return null; }
        public virtual JSONNode Remove(int aIndex) { return null; }
        /// <summary>
        /// Returns its argument, unlike the other Remove overloads, which return null.
        /// </summary>
        public virtual JSONNode Remove(JSONNode aNode) { return aNode; }
        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }
        public virtual string ToString(string aPrefix) { return ToString(); }
        public virtual void Serialize(BinaryWriter aWriter) { }

        /// <summary>
        /// Setting Value stores a quoted string, while the typed setters below pass false instead.
        /// </summary>
        public virtual string Value { get { return ""; } set { SetValue(value, true); } }

        // Numbers and booleans are written without quotes.
        protected virtual void SetValue(string aData, bool aQuoted) { }

        public float AsFloat
        {
            get
            {
                float v;
                // Uses the invariant culture and Float style, so "12.5" and "1e3" read as 12.5 and
                // 1000; empty or non-numeric text gives 0.
                return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0;
            }
            // "R" keeps enough digits for the float to parse back to the same value.
            set { SetValue(value.ToString("R", CultureInfo.InvariantCulture), false); }
        }

        public bool AsBool
        {
            get
            {
                bool v;
                // bool.TryParse ignores case, so "True" reads as true; anything that does not
                // parse reads as false.
                return bool.TryParse(Value, out v) && v;
            }
            set { SetValue(value ? "true" : "false", false); }
        }

        public JSONClass AsObject { get { return this as JSONClass; } }

        // A missing key's node equals null.
        public static bool operator ==(JSONNode a, object b)
        {
            // Only a JSONLazyCreator counts as equal to null. Everything else uses reference
            // equality, so two separate JSONData nodes with the same text are not equal.
            if (b == null && a is JSONLazyCreator)
                return true;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public static string Escape(string aText)
        {
            var result = new StringBuilder();
            // Only backslash, double quote and five control characters are escaped; every other
            // character, including other control characters, is copied as it is.
            foreach (char c in aText)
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

        /// <summary>
        /// Reads objects, strings, numbers, true, false and null; arrays are not supported.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            int i = 0;
            JSONNode node = ParseElement(aJSON, ref i);
            SkipSpace(aJSON, ref i);
            // Anything other than whitespace after the first element throws: "{} x" fails at index
            // 3.
            if (i < aJSON.Length)
                throw new Exception("JSON Parse: unexpected text at " + i);
            return node;
        }

        static JSONNode ParseElement(string aJSON, ref int i)
        {
            SkipSpace(aJSON, ref i);
            if (i >= aJSON.Length)
                throw new Exception("JSON Parse: unexpected end");
            if (aJSON[i] == '"')
                return new JSONData(ParseString(aJSON, ref i), true);
            if (aJSON[i] != '{')
            {
                int start = i;
                // A bare token runs up to the next comma, brace, bracket or whitespace and is kept
                // unquoted, so true, 12 and null stay as text, and {"a":,} gives an empty token.
                // In {"a":[1,2]} the token is "[1", and after the comma no quoted key follows, so
                // parsing throws.
                while (i < aJSON.Length && ",}] \t\r\n".IndexOf(aJSON[i]) < 0)
                    i++;
                return new JSONData(aJSON.Substring(start, i - start), false);
            }
            var node = new JSONClass();
            i++;
            SkipSpace(aJSON, ref i);
            // An empty object closes here; otherwise each pass reads a quoted key, a colon and a
            // value.
            if (i < aJSON.Length && aJSON[i] == '}')
            {
                i++;
                return node;
            }
            while (true)
            {
                SkipSpace(aJSON, ref i);
                string key = ParseString(aJSON, ref i);
                SkipSpace(aJSON, ref i);
                Expect(aJSON, ref i, ':');
                node.Add(key, ParseElement(aJSON, ref i));
                SkipSpace(aJSON, ref i);
                // A comma starts another pair, so a trailing comma as in {"a":1,} throws when the
                // next key's opening quote is missing.
                if (i < aJSON.Length && aJSON[i] == ',')
                {
                    i++;
                    continue;
                }
                Expect(aJSON, ref i, '}');
                return node;
            }
        }

        static string ParseString(string aJSON, ref int i)
        {
            Expect(aJSON, ref i, '"');
            var result = new StringBuilder();
            while (i < aJSON.Length && aJSON[i] != '"')
            {
                char c = aJSON[i++];
                // Escapes other than the listed ones keep the escaped character, so \" gives a
                // quote and \\ a backslash.
                if (c == '\\' && i < aJSON.Length)
                {
                    c = aJSON[i++];
                    switch (c)
                    {
                        case 'n': c = '\n'; break;
                        case 'r': c = '\r'; break;
                        case 't': c = '\t'; break;
                        case 'b': c = '\b'; break;
                        case 'f': c = '\f'; break;
                        case 'u':
                            c = (char)int.Parse(aJSON.Substring(i, 4), NumberStyles.HexNumber);
                            i += 4;
                            break;
                    }
                }
                result.Append(c);
            }
            Expect(aJSON, ref i, '"');
            return result.ToString();
        }

        static void Expect(string aJSON, ref int i, char c)
        {
            if (i >= aJSON.Length || aJSON[i] != c)
                throw new Exception("JSON Parse: '" + c + "' expected at " + i);
            i++;
        }

        static void SkipSpace(string aJSON, ref int i)
        {
            while (i < aJSON.Length && char.IsWhiteSpace(aJSON[i]))
                i++;
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>
    /// A value: a string, or the text of a number, boolean or null.
    /// </summary>
    public class JSONData : JSONNode
    {
        string m_Data;
        bool m_Quoted;

        public JSONData(string aData, bool aQuoted)
        {
            m_Data = aData;
            m_Quoted = aQuoted;
        }

        public override string Value { get { return m_Data; } set { SetValue(value, true); } }

        protected override void SetValue(string aData, bool aQuoted)
        {
            m_Data = aData;
            m_Quoted = aQuoted;
        }

        public override string ToString()
        {
            // Quoted text is escaped and wrapped in quotes; unquoted text, such as a number set
            // through AsFloat, is written raw.
            return m_Quoted ? "\"" + Escape(m_Data) + "\"" : m_Data;
        }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)JSONBinaryTag.Value);
            // Only the tag and the text are written; the quoted flag is not.
            aWriter.Write(m_Data);
        }
    }

    /// <summary>
    /// What a missing key returns. It reads as empty, and the first write through it adds the
    /// missing objects along the chain to the real tree.
    /// </summary>
    public class JSONLazyCreator : JSONNode
    {
        /// <summary>
        /// m_Node is the node the key is missing from, which may be another creator; m_Created is
        /// the object made on the first Add.
        /// </summary>
        JSONNode m_Node;
        string m_Key;
        JSONClass m_Created;

        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            m_Node = aNode;
            m_Key = aKey;
        }

        public override JSONNode this[string aKey]
        {
            // Before any write, each read returns a fresh creator chained to this one, so reading
            // never changes the tree; after the first write, reads go to the created object.
            get { return m_Created != null ? m_Created[aKey] : new JSONLazyCreator(this, aKey); }
            set { Add(aKey, value); }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            // The first Add creates the object and hands it to the parent, which creates its own
            // object in turn if it is also a creator. For root["a"]["b"]["c"] with a missing,
            // setting AsFloat = 1 on the last node makes a under root and b under a, then stores c
            // in b.
            if (m_Created == null)
            {
                m_Created = new JSONClass();
                m_Node.Add(m_Key, m_Created);
            }
            m_Created.Add(aKey, aItem);
        }

        protected override void SetValue(string aData, bool aQuoted)
        {
            // A value written here goes straight to the parent under the key, and no object is
            // created.
            m_Node.Add(m_Key, new JSONData(aData, aQuoted));
        }

        public override string ToString()
        {
            return "";
        }
    }
}
