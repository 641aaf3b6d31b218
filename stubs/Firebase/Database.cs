// Stand-in for Firebase Realtime Database (no server: the tree is kept in memory as JSON).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Firebase.Database
{
    public class FirebaseDatabase
    {
        internal static JsonObject Root = new JsonObject();
        internal static List<(string Path, EventHandler<ChildChangedEventArgs> Handler)> Listeners = new List<(string, EventHandler<ChildChangedEventArgs>)>();

        internal static void ResetState() { Root = new JsonObject(); Listeners.Clear(); }

        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();

        public DatabaseReference RootReference => new DatabaseReference(new string[0]);

        internal static string[] Split(string path) => path.Split('/', StringSplitOptions.RemoveEmptyEntries);

        internal static IEnumerable<KeyValuePair<string, JsonNode>> Kids(JsonNode n) =>
            n is JsonObject o ? o : n is JsonArray a ? a.Select((v, i) => new KeyValuePair<string, JsonNode>(i.ToString(), v)) : Enumerable.Empty<KeyValuePair<string, JsonNode>>();

        internal static JsonNode At(JsonNode n, IEnumerable<string> segs)
        {
            foreach (var s in segs) n = Kids(n).FirstOrDefault(k => k.Key == s).Value;
            return n;
        }

        /// <summary>
        /// The task is already complete on return, and an exception becomes a faulted task;
        /// Firebase's tasks finish later, once the server answers.
        /// </summary>
        internal static Task Run(Action a)
        {
            try { a(); return Task.CompletedTask; }
            catch (Exception e) { return Task.FromException(e); }
        }

        // Firebase keeps no nulls and no empty objects.
        static JsonNode Clean(JsonNode n)
        {
            if (n is not JsonObject o) return n;
            foreach (var k in o.Select(p => p.Key).ToList())
                if (Clean(o[k]) == null) o.Remove(k);
            return o.Count == 0 ? null : o;
        }

        internal static void Write(string[] segs, JsonNode value)
        {
            // Only ChildAdded listeners exist, and only keys that were not there before raise
            // them: a changed or removed child raises nothing here, while Firebase has
            // ChildChanged and ChildRemoved.
            var before = Listeners.Select(l => l.Path).Distinct().ToDictionary(p => p, p => Kids(At(Root, Split(p))).Select(k => k.Key).ToList());
            value = Clean(value);
            if (segs.Length == 0) Root = value as JsonObject ?? new JsonObject();
            else if (value != null)
            {
                JsonObject o = Root;
                foreach (var s in segs.Take(segs.Length - 1))
                {
                    if (o[s] is not JsonObject c) o[s] = c = new JsonObject();
                    o = c;
                }
                o[segs[^1]] = value;
            }
            else
            {
                var chain = new List<JsonObject> { Root };
                foreach (var s in segs.Take(segs.Length - 1))
                {
                    if (chain[^1][s] is not JsonObject c) break;
                    chain.Add(c);
                }
                if (chain.Count == segs.Length) chain[^1].Remove(segs[^1]);
                for (int i = chain.Count - 1; i > 0 && chain[i].Count == 0; i--) chain[i - 1].Remove(segs[i - 1]);
            }
            // A handler that throws ends this loop, skips later listeners and faults the write's
            // task after the data is already stored; Firebase's write task reports only the write
            // itself.
            foreach (var (p, h) in Listeners.ToList()) RaiseAdded(Split(p), h, before[p]);
        }

        internal static void RaiseAdded(string[] segs, EventHandler<ChildChangedEventArgs> h, ICollection<string> old)
        {
            foreach (var k in Kids(Query.Arrange(At(Root, segs), null)))
            {
                if (!old.Contains(k.Key)) h(new DatabaseReference(segs), new ChildChangedEventArgs(new DataSnapshot(Query.Arrange(k.Value, null))));
            }
        }
    }

    public class Query
    {
        internal readonly string[] Segs;
        string orderBy;
        int first, last;
        List<Func<JsonNode, bool>> filters = new List<Func<JsonNode, bool>>();

        internal Query(string[] segs) { Segs = segs; }

        Query With(Action<Query> change)
        {
            var q = new Query(Segs) { orderBy = orderBy, first = first, last = last, filters = filters.ToList() };
            change(q);
            return q;
        }

        Query Bound(JsonNode bound, Func<int, bool> keep) => With(q => q.filters.Add(v => keep(Compare(v, bound))));

        public Query OrderByChild(string path) => With(q => q.orderBy = path);
        public Query StartAt(double value) => Bound(JsonValue.Create(value), c => c >= 0);
        public Query EndAt(double value) => Bound(JsonValue.Create(value), c => c <= 0);
        public Query EqualTo(string value) => Bound(JsonValue.Create(value), c => c == 0);
        public Query LimitToFirst(int limit) => With(q => q.first = limit);
        public Query LimitToLast(int limit) => With(q => q.last = limit);

        // With the tree taken away (Root null) a read fails, as one the server refuses.
        public Task<DataSnapshot> GetValueAsync() => FirebaseDatabase.Root == null ? FirebaseException.Fault<DataSnapshot>(-3, "Permission denied") : Task.FromResult(new DataSnapshot(Arrange(FirebaseDatabase.At(FirebaseDatabase.Root, Segs), this)));

        // Fires for the children already there, then for each child added later at this location.
        public event EventHandler<ChildChangedEventArgs> ChildAdded
        {
            // The listener is kept by path alone, so this query's ordering, filters and limits are
            // ignored and every child fires; Firebase applies them to ChildAdded.
            add
            {
                FirebaseDatabase.Listeners.Add((string.Join("/", Segs), value));
                FirebaseDatabase.RaiseAdded(Segs, value, new string[0]);
            }
            remove
            {
                int i = FirebaseDatabase.Listeners.FindIndex(l => l.Path == string.Join("/", Segs) && l.Handler == value);
                if (i >= 0) FirebaseDatabase.Listeners.RemoveAt(i);
            }
        }

        // Copy of the node with its children filtered, ordered and limited as the query says (key order when q is null).
        internal static JsonNode Arrange(JsonNode node, Query q)
        {
            if (node is not JsonObject) return node?.DeepClone();
            string by = q?.orderBy;
            var kids = FirebaseDatabase.Kids(node)
                .Select(k => (k.Key, k.Value, V: by == null ? null : FirebaseDatabase.At(k.Value, FirebaseDatabase.Split(by))))
                .Where(k => q == null || q.filters.All(f => f(k.V))).ToList();
            kids.Sort((a, b) => Compare(a.V, b.V) is var c && c != 0 ? c : CompareKeys(a.Key, b.Key));
            IEnumerable<(string Key, JsonNode Value, JsonNode V)> r = kids;
            if (q?.first > 0) r = r.Take(q.first);
            if (q?.last > 0) r = r.TakeLast(q.last);
            var o = new JsonObject();
            foreach (var k in r) o[k.Key] = k.Value.DeepClone();
            return o.Count == 0 ? null : o;
        }

        // Firebase order: missing, false, true, numbers, strings, objects.
        static int Rank(JsonNode v) => v == null ? 0 : v is not JsonValue ? 5 : v.GetValueKind() switch
        {
            JsonValueKind.False => 1, JsonValueKind.True => 2, JsonValueKind.Number => 3, JsonValueKind.String => 4, _ => 0
        };

        static int Compare(JsonNode a, JsonNode b)
        {
            int ra = Rank(a), rb = Rank(b);
            if (ra != rb) return ra.CompareTo(rb);
            if (ra == 3) return a.GetValue<double>().CompareTo(b.GetValue<double>());
            return ra == 4 ? string.CompareOrdinal(a.GetValue<string>(), b.GetValue<string>()) : 0;
        }

        // Keys that are 32-bit integers come first, in numeric order; then the rest as strings.
        static int CompareKeys(string a, string b)
        {
            bool ia = int.TryParse(a, out int x) && x.ToString() == a, ib = int.TryParse(b, out int y) && y.ToString() == b;
            return ia && ib ? x.CompareTo(y) : ia ? -1 : ib ? 1 : string.CompareOrdinal(a, b);
        }
    }

    public class DatabaseReference : Query
    {
        internal DatabaseReference(string[] segs) : base(segs) { }

        public DatabaseReference Child(string pathString) => new DatabaseReference(Segs.Concat(FirebaseDatabase.Split(pathString)).ToArray());

        public Task SetRawJsonValueAsync(string jsonValue) => FirebaseDatabase.Run(() => FirebaseDatabase.Write(Segs, jsonValue == null ? null : JsonNode.Parse(jsonValue)));

        public Task RemoveValueAsync() => FirebaseDatabase.Run(() => FirebaseDatabase.Write(Segs, null));
    }

    public class DataSnapshot
    {
        readonly JsonNode node;

        internal DataSnapshot(JsonNode node) { this.node = node; }

        public bool Exists => node != null;
        public long ChildrenCount => FirebaseDatabase.Kids(node).Count();
        public IEnumerable<DataSnapshot> Children => FirebaseDatabase.Kids(node).Select(k => new DataSnapshot(Query.Arrange(k.Value, null))).ToList();

        public string GetRawJsonValue() => node?.ToJsonString();
    }

    public class ChildChangedEventArgs : EventArgs
    {
        internal ChildChangedEventArgs(DataSnapshot snapshot) { Snapshot = snapshot; }

        public DataSnapshot Snapshot { get; }
    }
}
