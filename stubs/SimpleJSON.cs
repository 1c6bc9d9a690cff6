// Stands in for the SimpleJSON library, a plain stand-in over System.Text.Json: Parse, node[int],
// node[string], AsInt, AsLong, implicit string. A missing entry (index past the end, missing key,
// JSON null, or the parse of an empty or invalid string) is a node that equals null.
using System;
using System.Globalization;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            try { return new JSONNode(JsonNode.Parse(text)); }
            catch (Exception) { return new JSONNode(null); }
        }
    }

    public class JSONNode
    {
        private readonly JsonNode node;

        internal JSONNode(JsonNode node) { this.node = node; }

        public JSONNode this[int index]
        {
            get { return new JSONNode(node is JsonArray a && index >= 0 && index < a.Count ? a[index] : null); }
        }

        public JSONNode this[string key]
        {
            get { return new JSONNode(node is JsonObject o && o.TryGetPropertyValue(key, out JsonNode v) ? v : null); }
        }

        /// <summary>A string's text, another value's JSON text, null when missing.</summary>
        public string Value
        {
            get
            {
                if (node is JsonValue v && v.TryGetValue(out string s)) return s;
                return node == null ? null : node.ToJsonString();
            }
        }

        public int AsInt
        {
            get { return (int)AsLong; }
        }

        public long AsLong
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (long)d : 0;
            }
        }

        public static implicit operator string(JSONNode n) { return n == null ? null : n.Value; }

        public static bool operator ==(JSONNode a, object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.node == null;
            if (b == null || (b is JSONNode bn && bn.node == null)) return aNull;
            return !aNull && b is JSONNode other && ReferenceEquals(a.node, other.node);
        }

        public static bool operator !=(JSONNode a, object b) { return !(a == b); }

        public override bool Equals(object obj) { return this == obj; }
        public override int GetHashCode() { return node == null ? 0 : node.GetHashCode(); }
        public override string ToString() { return node == null ? "" : node.ToJsonString(); }
    }
}
