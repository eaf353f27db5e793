// Stand-in for SimpleJSON (JSON tree library): parse, read, edit and print JSON trees; parsing and printing handed to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{

    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON)) return null;
            // System.Text.Json is strict here, apart from trailing commas and comments, and throws
            // JsonException on malformed text; SimpleJSON's own parser accepts looser input, such
            // as unquoted keys.
            using (var doc = JsonDocument.Parse(aJSON ?? "", new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
                return JSONNode.FromElement(doc.RootElement);
        }
    }

    public abstract class JSONNode : IEnumerable<KeyValuePair<string, JSONNode>>
    {

        /// <summary>
        /// On a string, number, bool or null node these indexers return a lazy member here: it
        /// compares equal to null, and writing into it does nothing, because those nodes ignore
        /// Add. In SimpleJSON they return null.
        /// </summary>
        public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(this); } set { } }
        public virtual JSONNode this[string aKey] { get { return new JSONLazyCreator(this, aKey); } set { } }

        public virtual string Value { get { return ""; } set { } }
        public virtual int Count => 0;

        public virtual void Add(string aKey, JSONNode aItem) { }
        public virtual void Add(JSONNode aItem) { Add("", aItem); }
        public virtual JSONNode Remove(string aKey) { return null; }
        public virtual JSONNode Remove(int aIndex) { return null; }

        public virtual IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() { yield break; }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public virtual double AsDouble
        {
            get { return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : 0.0; }
            set { Value = value.ToString("R", CultureInfo.InvariantCulture); }
        }
        public virtual int AsInt { get { return (int)AsDouble; } set { AsDouble = value; } }
        public virtual float AsFloat { get { return (float)AsDouble; } set { AsDouble = value; } }
        public virtual bool AsBool
        {
            get { return bool.TryParse(Value, out bool v) ? v : !string.IsNullOrEmpty(Value); }
            set { Value = value ? "true" : "false"; }
        }
        public virtual JSONArray AsArray => this as JSONArray;
        public virtual JSONObject AsObject => this as JSONObject;

        public override string ToString()
        {
            using (var ms = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    WriteTo(w);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }


        internal abstract void WriteTo(Utf8JsonWriter w);

        internal static JSONNode FromElement(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var o = new JSONObject();
                    foreach (var p in e.EnumerateObject()) o[p.Name] = FromElement(p.Value);
                    return o;
                case JsonValueKind.Array:
                    var a = new JSONArray();
                    foreach (var x in e.EnumerateArray()) a.Add(FromElement(x));
                    return a;
                case JsonValueKind.String: return new JSONString(e.GetString());
                case JsonValueKind.Number: return new JSONNumber(e.GetDouble());
                case JsonValueKind.True: return new JSONBool(true);
                case JsonValueKind.False: return new JSONBool(false);
                default: return JSONNull.CreateOrGet();
            }
        }

        public static implicit operator JSONNode(string s) { return s == null ? (JSONNode)JSONNull.CreateOrGet() : new JSONString(s); }
        public static implicit operator string(JSONNode d) { return (d == null) ? null : d.Value; }
        public static implicit operator JSONNode(double n) { return new JSONNumber(n); }
        public static implicit operator double(JSONNode d) { return (d == null) ? 0 : d.AsDouble; }
        /// <summary>
        /// The float goes through its shortest round-trip text, so 0.1f is stored as 0.1 and not as
        /// 0.10000000149011612; SimpleJSON widens the float to double directly.
        /// </summary>
        public static implicit operator JSONNode(float n) { return new JSONNumber(double.Parse(n.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture)); }
        public static implicit operator float(JSONNode d) { return (d == null) ? 0 : d.AsFloat; }
        public static implicit operator JSONNode(int n) { return new JSONNumber(n); }
        public static implicit operator int(JSONNode d) { return (d == null) ? 0 : d.AsInt; }
        public static implicit operator JSONNode(bool b) { return new JSONBool(b); }
        public static implicit operator bool(JSONNode d) { return (d == null) ? false : d.AsBool; }

        /// <summary>
        /// In this stub only a lazy member not yet written counts as null; SimpleJSON counts every
        /// lazy member as null.
        /// </summary>
        private static bool IsNullLike(object o) { return o is null || o is JSONNull || (o is JSONLazyCreator l && !l.IsCreated); }

        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            bool aNull = IsNullLike(a), bNull = IsNullLike(b);
            if (aNull && bNull) return true;
            return !aNull && a.Equals(b);
        }
        public static bool operator !=(JSONNode a, object b) { return !(a == b); }

        public override bool Equals(object obj) { return ReferenceEquals(this, obj); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class JSONObject : JSONNode
    {
        private readonly OrderedDictionary<string, JSONNode> m_Dict = new OrderedDictionary<string, JSONNode>();


        public override JSONNode this[string aKey]
        {
            get { return m_Dict.TryGetValue(aKey, out JSONNode n) ? n : new JSONLazyCreator(this, aKey); }
            set { m_Dict[aKey] = value ?? JSONNull.CreateOrGet(); }
        }

        public override JSONNode this[int aIndex]
        {
            get { return (aIndex < 0 || aIndex >= m_Dict.Count) ? null : m_Dict.GetAt(aIndex).Value; }
            set { if (aIndex >= 0 && aIndex < m_Dict.Count) m_Dict.SetAt(aIndex, value ?? JSONNull.CreateOrGet()); }
        }

        public override int Count => m_Dict.Count;

        public override void Add(string aKey, JSONNode aItem)
        {
            aItem = aItem ?? JSONNull.CreateOrGet();
            if (aKey == null) aKey = Guid.NewGuid().ToString();
            m_Dict[aKey] = aItem;
        }

        public override JSONNode Remove(string aKey)
        {
            return m_Dict.Remove(aKey, out JSONNode n) ? n : null;
        }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_Dict.Count) return null;
            var n = m_Dict.GetAt(aIndex).Value;
            m_Dict.RemoveAt(aIndex);
            return n;
        }



        /// <summary>
        /// A copy is enumerated here, so entries can be added or removed inside the loop;
        /// SimpleJSON walks its dictionary directly, and changing it during the loop throws.
        /// </summary>
        public override IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() { return new List<KeyValuePair<string, JSONNode>>(m_Dict).GetEnumerator(); }

        internal override void WriteTo(Utf8JsonWriter w)
        {
            w.WriteStartObject();
            foreach (var kv in m_Dict) { w.WritePropertyName(kv.Key); kv.Value.WriteTo(w); }
            w.WriteEndObject();
        }
    }

    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> m_List = new List<JSONNode>();


        public override JSONNode this[int aIndex]
        {
            get { return (aIndex < 0 || aIndex >= m_List.Count) ? new JSONLazyCreator(this) : m_List[aIndex]; }
            set
            {
                value = value ?? JSONNull.CreateOrGet();
                if (aIndex < 0 || aIndex >= m_List.Count) m_List.Add(value); else m_List[aIndex] = value;
            }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this); }
            set { m_List.Add(value ?? JSONNull.CreateOrGet()); }
        }

        public override int Count => m_List.Count;

        public override void Add(string aKey, JSONNode aItem) { m_List.Add(aItem ?? JSONNull.CreateOrGet()); }

        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_List.Count) return null;
            var n = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return n;
        }


        public override IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            foreach (var n in new List<JSONNode>(m_List)) yield return new KeyValuePair<string, JSONNode>(string.Empty, n);
        }

        internal override void WriteTo(Utf8JsonWriter w)
        {
            w.WriteStartArray();
            foreach (var n in m_List) n.WriteTo(w);
            w.WriteEndArray();
        }
    }

    public class JSONString : JSONNode
    {
        private string m_Data;
        public JSONString(string aData) { m_Data = aData; }
        public override string Value { get { return m_Data; } set { m_Data = value; } }
        internal override void WriteTo(Utf8JsonWriter w) { w.WriteStringValue(m_Data); }
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            if (obj is string s) return m_Data == s;
            if (obj is JSONString js) return m_Data == js.m_Data;
            return false;
        }
        public override int GetHashCode() { return m_Data == null ? 0 : m_Data.GetHashCode(); }
    }

    public class JSONNumber : JSONNode
    {
        private double m_Data;
        public JSONNumber(double aData) { m_Data = aData; }
        public override string Value
        {
            get { return m_Data.ToString("R", CultureInfo.InvariantCulture); }
            set { if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double v)) m_Data = v; }
        }
        public override double AsDouble { get { return m_Data; } set { m_Data = value; } }
        internal override void WriteTo(Utf8JsonWriter w)
        {
            if (m_Data == Math.Floor(m_Data) && Math.Abs(m_Data) < 9e15) w.WriteNumberValue((long)m_Data); else w.WriteNumberValue(m_Data);
        }
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (base.Equals(obj)) return true;
            if (obj is JSONNumber n) return m_Data == n.m_Data;
            if (obj is double || obj is float || obj is int || obj is long || obj is decimal) return m_Data == Convert.ToDouble(obj, CultureInfo.InvariantCulture);
            if (obj is string s) return Value == s;
            return false;
        }
        public override int GetHashCode() { return m_Data.GetHashCode(); }
    }

    public class JSONBool : JSONNode
    {
        private bool m_Data;
        public JSONBool(bool aData) { m_Data = aData; }
        public override string Value { get { return m_Data ? "true" : "false"; } set { if (bool.TryParse(value, out bool v)) m_Data = v; } }
        public override bool AsBool { get { return m_Data; } set { m_Data = value; } }
        internal override void WriteTo(Utf8JsonWriter w) { w.WriteBooleanValue(m_Data); }
        public override bool Equals(object obj)
        {
            if (obj is bool b) return m_Data == b;
            if (obj is JSONBool jb) return m_Data == jb.m_Data;
            if (obj is string s) return Value == s;
            return false;
        }
        public override int GetHashCode() { return m_Data.GetHashCode(); }
    }

    public class JSONNull : JSONNode
    {
        private static readonly JSONNull s_Instance = new JSONNull();
        public static JSONNull CreateOrGet() { return s_Instance; }
        public override string Value { get { return "null"; } set { } }
        public override bool AsBool { get { return false; } set { } }
        internal override void WriteTo(Utf8JsonWriter w) { w.WriteNullValue(); }
        public override bool Equals(object obj) { return ReferenceEquals(this, obj) || obj is JSONNull; }
        public override int GetHashCode() { return 0; }
    }

    // A missing member: equals null; writing into it creates it (and its missing parents) in the tree.
    internal class JSONLazyCreator : JSONNode
    {
        private readonly JSONNode m_Node;
        private readonly string m_Key;
        private JSONNode m_Created;
        internal bool IsCreated => m_Created != null;

        public JSONLazyCreator(JSONNode aNode) { m_Node = aNode; m_Key = null; }
        public JSONLazyCreator(JSONNode aNode, string aKey) { m_Node = aNode; m_Key = aKey; }


        private JSONNode Set(JSONNode aVal)
        {
            if (m_Created != null) return m_Created;
            if (m_Key == null) m_Node.Add(aVal); else m_Node.Add(m_Key, aVal);
            m_Created = aVal;
            return aVal;
        }

        public override JSONNode this[int aIndex]
        {
            get { return m_Created != null ? m_Created[aIndex] : new JSONLazyCreator(this); }
            set { Set(new JSONArray()).Add(value); }
        }

        public override JSONNode this[string aKey]
        {
            get { return m_Created != null ? m_Created[aKey] : new JSONLazyCreator(this, aKey); }
            set { Set(new JSONObject())[aKey] = value; }
        }

        public override int Count => m_Created != null ? m_Created.Count : 0;
        public override void Add(JSONNode aItem) { Set(new JSONArray()).Add(aItem); }
        public override void Add(string aKey, JSONNode aItem) { Set(new JSONObject()).Add(aKey, aItem); }

        public override string Value { get { return m_Created != null ? m_Created.Value : ""; } set { Set(new JSONString(value)); } }
        /// <summary>
        /// In this stub, reading AsInt, AsFloat, AsDouble or AsBool on a missing member gives 0 or
        /// false and leaves the tree unchanged; SimpleJSON inserts that default value into the
        /// parent when it is read.
        /// </summary>
        public override int AsInt { get { return m_Created != null ? m_Created.AsInt : 0; } set { Set(new JSONNumber(value)); } }
        public override float AsFloat { get { return m_Created != null ? m_Created.AsFloat : 0f; } set { Set(new JSONNumber(value)); } }
        public override double AsDouble { get { return m_Created != null ? m_Created.AsDouble : 0.0; } set { Set(new JSONNumber(value)); } }
        public override bool AsBool { get { return m_Created != null && m_Created.AsBool; } set { Set(new JSONBool(value)); } }
        public override JSONArray AsArray => Set(new JSONArray()) as JSONArray;
        public override JSONObject AsObject => Set(new JSONObject()) as JSONObject;
        public override IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() { return m_Created != null ? m_Created.GetEnumerator() : new List<KeyValuePair<string, JSONNode>>().GetEnumerator(); }

        internal override void WriteTo(Utf8JsonWriter w) { if (m_Created != null) m_Created.WriteTo(w); else w.WriteNullValue(); }
        public override bool Equals(object obj) { return m_Created != null ? (ReferenceEquals(this, obj) || m_Created.Equals(obj)) : (obj == null || obj is JSONNull || ReferenceEquals(this, obj) || (obj is JSONLazyCreator l && !l.IsCreated)); }
        public override int GetHashCode() { return 0; }
    }
}
