// Stand-in for the host's drawing filer: the generic, reflection-based writer and reader of object
// data (see the note at the top of DBObject.cs), used for the stand-in's plain-text drawing files,
// for transaction undo snapshots and for copying objects (Clone, deep clone, wblock).
//
// File format (UTF-8 text):
//   DRAWING 1
//   HEADER { name value … }              the header variables (DatabaseHeader's fields)
//   OBJECT <hex handle> <DXF name> { name value … }   one per object, its fields by name
//   END
// Values: numbers; true/false; "strings" (C-style escapes); ~ for null; #<hex> an object id by
// handle (#0 null); enum names; ( … ) a struct's fields in order; [ … ] a list, array or dictionary
// (key value …); { name value … } an object's fields; !<type name> before a value whose type is
// not the declared one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    internal static class DrawingFiler
    {
        private sealed class FieldSet { public FieldInfo[] Fields; public string[] Names; }
        private static readonly Dictionary<Type, FieldSet> s_fields = new Dictionary<Type, FieldSet>();
        private static Dictionary<string, Type> s_dxfTypes;
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        // --- fields of a type -----------------------------------------------------------------

        private static FieldSet FieldsOf(Type type)
        {
            lock (s_fields)
            {
                if (s_fields.TryGetValue(type, out FieldSet set)) return set;
                var fields = new List<FieldInfo>();
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(MarshalByRefObject); t = t.BaseType)
                {
                    if (t == typeof(RXObject) || t == typeof(DisposableWrapper) || t == typeof(GraphicsInterface.Drawable)) break;
                    chain.Insert(0, t);
                }
                foreach (Type t in chain)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.FieldType.IsPointer && f.FieldType != typeof(IntPtr))
                            fields.Add(f);
                var names = new string[fields.Count];
                for (int i = 0; i < fields.Count; i++)
                {
                    string n = fields[i].Name;
                    if (n.StartsWith("<")) n = n.Substring(1, n.IndexOf('>') - 1);
                    else if (n.StartsWith("m_") && n.Length > 2) n = n.Substring(2);
                    names[i] = n;
                }
                for (int i = 0; i < names.Length; i++)
                    for (int j = i + 1; j < names.Length; j++)
                        if (names[j] == names[i]) names[j] = fields[j].DeclaringType.Name + "." + names[j];
                return s_fields[type] = new FieldSet { Fields = fields.ToArray(), Names = names };
            }
        }

        // --- writing ----------------------------------------------------------------------------

        private sealed class Writer
        {
            internal readonly StringBuilder Out = new StringBuilder();
            internal Database Db;          // file mode: ids are written as handles of this database
            internal bool Memory;          // memory mode: ids are written as their slot keys

            internal void Value(object v, Type declared)
            {
                if (v == null) { Out.Append('~'); return; }
                Type t = v.GetType();
                if (t != declared && !(declared.IsGenericType && declared.GetGenericTypeDefinition() == typeof(Nullable<>)))
                    Out.Append('!').Append(TypeName(t)).Append(' ');
                if (t == typeof(string)) { Str((string)v); return; }
                if (t == typeof(bool)) { Out.Append((bool)v ? "true" : "false"); return; }
                if (t == typeof(double)) { Out.Append(((double)v).ToString("R", Inv)); return; }
                if (t == typeof(float)) { Out.Append(((float)v).ToString("R", Inv)); return; }
                if (t == typeof(char)) { Out.Append((int)(char)v); return; }
                if (t.IsEnum) { string s = v.ToString(); if (IsBare(s)) Out.Append(s); else Str(s); return; }
                if (t.IsPrimitive || t == typeof(decimal)) { Out.Append(Convert.ToString(v, Inv)); return; }
                if (t == typeof(ObjectId)) { Id((ObjectId)v); return; }
                if (t == typeof(DateTime)) { Out.Append(((DateTime)v).Ticks); return; }
                if (t == typeof(Guid)) { Str(v.ToString()); return; }
                if (t.IsArray || v is IList || v is IDictionary) { List(v, t); return; }
                if (t.IsValueType) { Struct(v, t); return; }
                if (v is DBObject dbo && dbo.m_slot != null && !Memory) { Id(dbo.ObjectId); return; }
                Fields(v, t, false);
            }

            private void Id(ObjectId id)
            {
                if (Memory) { Out.Append('@').Append(id.OldId.ToString(Inv)); return; }
                IdSlot s = id.Slot;
                Out.Append('#').Append(s != null && s.Database == Db ? s.Handle.ToString("X") : "0");
            }

            private void Str(string s)
            {
                Out.Append('"');
                foreach (char c in s)
                {
                    switch (c)
                    {
                        case '"': Out.Append("\\\""); break;
                        case '\\': Out.Append("\\\\"); break;
                        case '\n': Out.Append("\\n"); break;
                        case '\r': Out.Append("\\r"); break;
                        case '\t': Out.Append("\\t"); break;
                        default: if (c < ' ') Out.Append("\\u").Append(((int)c).ToString("X4")); else Out.Append(c); break;
                    }
                }
                Out.Append('"');
            }

            private void List(object v, Type t)
            {
                Out.Append('[');
                bool first = true;
                if (v is IDictionary d)
                {
                    Type[] kv = DictTypes(t);
                    foreach (DictionaryEntry e in d)
                    {
                        if (!first) Out.Append(' ');
                        first = false;
                        Value(e.Key, kv[0]); Out.Append(' '); Value(e.Value, kv[1]);
                    }
                }
                else
                {
                    Type et = ElementType(t);
                    foreach (object e in (IEnumerable)v) { if (!first) Out.Append(' '); first = false; Value(e, et); }
                }
                Out.Append(']');
            }

            private void Struct(object v, Type t)
            {
                FieldSet fs = FieldsOf(t);
                Out.Append('(');
                for (int i = 0; i < fs.Fields.Length; i++)
                {
                    if (i > 0) Out.Append(' ');
                    FieldInfo f = fs.Fields[i];
                    FixedBufferAttribute fb = f.GetCustomAttribute<FixedBufferAttribute>();
                    if (fb != null) { Out.Append('['); Array a = ReadFixed(v, f, fb); for (int k = 0; k < a.Length; k++) { if (k > 0) Out.Append(' '); Value(a.GetValue(k), fb.ElementType); } Out.Append(']'); }
                    else Value(f.GetValue(v), f.FieldType);
                }
                Out.Append(')');
            }

            internal void Fields(object v, Type t, bool multiline)
            {
                FieldSet fs = FieldsOf(t);
                Out.Append('{');
                for (int i = 0; i < fs.Fields.Length; i++)
                {
                    Out.Append(multiline ? "\n  " : (i > 0 ? " " : ""));
                    Out.Append(fs.Names[i]).Append(' ');
                    Value(fs.Fields[i].GetValue(v), fs.Fields[i].FieldType);
                }
                Out.Append(multiline ? "\n}" : "}");
            }
        }

        private static bool IsBare(string s)
        {
            if (s.Length == 0) return false;
            foreach (char c in s) if (!char.IsLetterOrDigit(c) && c != '_' && c != '-' && c != '.') return false;
            return true;
        }

        private static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            for (Type b = t; b != null; b = b.BaseType)
                if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(List<>)) return b.GetGenericArguments()[0];
            foreach (Type i in t.GetInterfaces())
                if (i.IsGenericType && (i.GetGenericTypeDefinition() == typeof(IList<>) || i.GetGenericTypeDefinition() == typeof(ICollection<>))) return i.GetGenericArguments()[0];
            return typeof(object);
        }

        private static Type[] DictTypes(Type t)
        {
            foreach (Type i in t.GetInterfaces())
                if (i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IDictionary<,>)) return i.GetGenericArguments();
            return new[] { typeof(object), typeof(object) };
        }

        private static Array ReadFixed(object boxed, FieldInfo f, FixedBufferAttribute fb)
        {
            int size = Marshal.SizeOf(fb.ElementType);
            int offset = Marshal.OffsetOf(f.DeclaringType, f.Name).ToInt32();
            Array a = Array.CreateInstance(fb.ElementType, fb.Length);
            GCHandle h = GCHandle.Alloc(boxed, GCHandleType.Pinned);
            try
            {
                IntPtr p = h.AddrOfPinnedObject() + offset;
                for (int k = 0; k < fb.Length; k++) a.SetValue(Marshal.PtrToStructure(p + k * size, fb.ElementType), k);
            }
            finally { h.Free(); }
            return a;
        }

        private static void WriteFixed(object boxed, FieldInfo f, FixedBufferAttribute fb, IList values)
        {
            int size = Marshal.SizeOf(fb.ElementType);
            int offset = Marshal.OffsetOf(f.DeclaringType, f.Name).ToInt32();
            GCHandle h = GCHandle.Alloc(boxed, GCHandleType.Pinned);
            try
            {
                IntPtr p = h.AddrOfPinnedObject() + offset;
                for (int k = 0; k < fb.Length && k < values.Count; k++) Marshal.StructureToPtr(values[k], p + k * size, false);
            }
            finally { h.Free(); }
        }

        private static string TypeName(Type t)
        {
            if (typeof(DBObject).IsAssignableFrom(t) && DxfTypes().TryGetValue(RXClass.GetClass(t).DxfName, out Type found) && found == t)
                return RXClass.GetClass(t).DxfName;
            return t.FullName;
        }

        /// <summary>The DBObject types of the loaded assemblies that build on this library, by DXF name (a
        /// name two types share is left out). Types that cannot be loaded (WPF-derived ones under Mono) are passed over.</summary>
        private static Dictionary<string, Type> DxfTypes()
        {
            lock (s_fields)
            {
                if (s_dxfTypes != null) return s_dxfTypes;
                var map = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
                var clash = new HashSet<string>();
                Assembly own = typeof(DBObject).Assembly;
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (a != own && Array.TrueForAll(a.GetReferencedAssemblies(), n => n.Name != own.GetName().Name)) continue;
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                    foreach (Type t in types)
                    {
                        try
                        {
                            if (t == null || t.IsAbstract || !typeof(DBObject).IsAssignableFrom(t)) continue;
                        }
                        catch (TypeLoadException) { continue; }
                        string n = RXClass.GetClass(t).DxfName;
                        if (map.ContainsKey(n)) clash.Add(n); else map[n] = t;
                    }
                }
                foreach (string n in clash) map.Remove(n);
                return s_dxfTypes = map;
            }
        }

        static DrawingFiler() { AppDomain.CurrentDomain.AssemblyLoad += (s, e) => { lock (s_fields) s_dxfTypes = null; }; }

        private static Type FindType(string name)
        {
            if (DxfTypes().TryGetValue(name, out Type t)) return t;
            t = Type.GetType(name);
            if (t != null) return t;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                if ((t = a.GetType(name)) != null) return t;
            throw new Runtime.Exception(ErrorStatus.InvalidInput, "Unknown type in drawing: " + name);
        }

        // --- reading ----------------------------------------------------------------------------

        private sealed class Reader
        {
            private readonly string m_text;
            private int m_pos;
            internal Database Db;
            internal bool Memory;

            internal Reader(string text) { m_text = text; }

            private void Skip()
            {
                while (m_pos < m_text.Length && char.IsWhiteSpace(m_text[m_pos])) m_pos++;
            }

            internal bool AtEnd { get { Skip(); return m_pos >= m_text.Length; } }
            internal char Peek() { Skip(); return m_pos < m_text.Length ? m_text[m_pos] : '\0'; }

            internal void Expect(char c)
            {
                if (Peek() != c) throw Error("'" + c + "' expected");
                m_pos++;
            }

            internal System.Exception Error(string what) => new Runtime.Exception(ErrorStatus.InvalidInput, "Drawing file: " + what + " at offset " + m_pos);

            internal string Word()
            {
                Skip();
                int start = m_pos;
                while (m_pos < m_text.Length && !char.IsWhiteSpace(m_text[m_pos]) && "()[]{}\"".IndexOf(m_text[m_pos]) < 0) m_pos++;
                if (start == m_pos) throw Error("word expected");
                return m_text.Substring(start, m_pos - start);
            }

            private string Str()
            {
                Expect('"');
                var sb = new StringBuilder();
                while (m_pos < m_text.Length && m_text[m_pos] != '"')
                {
                    char c = m_text[m_pos++];
                    if (c == '\\')
                    {
                        char e = m_text[m_pos++];
                        switch (e)
                        {
                            case 'n': sb.Append('\n'); break;
                            case 'r': sb.Append('\r'); break;
                            case 't': sb.Append('\t'); break;
                            case 'u': sb.Append((char)Convert.ToInt32(m_text.Substring(m_pos, 4), 16)); m_pos += 4; break;
                            default: sb.Append(e); break;
                        }
                    }
                    else sb.Append(c);
                }
                m_pos++;
                return sb.ToString();
            }

            private string Scalar() => Peek() == '"' ? Str() : Word();

            /// <summary>Reads a value of a declared type; into, when given, is the value there now (a new
            /// dictionary takes over its comparer). Values are always new objects, as others may share the old ones.</summary>
            internal object Value(Type declared, object into)
            {
                char c = Peek();
                if (c == '~') { m_pos++; return null; }
                Type t = declared;
                if (c == '!') { m_pos++; t = FindType(Word()); into = null; }
                Type under = Nullable.GetUnderlyingType(t);
                if (under != null) t = under;
                if (t == typeof(string)) return Str();
                if (t == typeof(bool)) return Word() == "true";
                if (t == typeof(char)) return (char)int.Parse(Word(), Inv);
                if (t.IsEnum) return Enum.Parse(t, Scalar());
                if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(Word(), t, Inv);
                if (t == typeof(ObjectId)) return Id(Word());
                if (t == typeof(DateTime)) return new DateTime(long.Parse(Word(), Inv));
                if (t == typeof(Guid)) return new Guid(Str());
                if (t == typeof(object)) throw Error("untyped value");
                if (c == '[' || Peek() == '[') return List(t, into);
                if (t.IsValueType) return Struct(t);
                if (Peek() == '#' && typeof(DBObject).IsAssignableFrom(t)) return Id(Word()).Target;
                object obj = New(t);
                Fields(obj, t);
                return obj;
            }

            private ObjectId Id(string w)
            {
                if (w[0] == '@') return new ObjectId(new IntPtr(long.Parse(w.Substring(1), Inv)));
                if (w[0] != '#') throw Error("id expected");
                long h = Convert.ToInt64(w.Substring(1), 16);
                return h == 0 ? ObjectId.Null : ObjectId.Of(Db.SlotFor(h));
            }

            private object List(Type t, object into)
            {
                Expect('[');
                var items = new List<object>();
                bool isDict = typeof(IDictionary).IsAssignableFrom(t);
                Type[] kv = isDict ? DictTypes(t) : null;
                Type et = isDict ? null : ElementType(t);
                int n = 0;
                while (Peek() != ']')
                {
                    items.Add(Value(isDict ? kv[n % 2] : et, null));
                    n++;
                }
                m_pos++;
                if (t.IsArray)
                {
                    Array a = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                object coll = NewCollection(t, into);
                if (coll is IDictionary d)
                {
                    d.Clear();
                    for (int i = 0; i + 1 < items.Count; i += 2) d[items[i]] = items[i + 1];
                }
                else if (coll is IList l) { l.Clear(); foreach (object o in items) l.Add(o); }
                else
                {
                    MethodInfo clear = t.GetMethod("Clear", Type.EmptyTypes), add = t.GetMethod("Add", new[] { et });
                    clear?.Invoke(coll, null);
                    foreach (object o in items) add.Invoke(coll, new[] { o });
                }
                return coll;
            }

            private object Struct(Type t)
            {
                Expect('(');
                object boxed = Activator.CreateInstance(t);
                foreach (FieldInfo f in FieldsOf(t).Fields)
                {
                    FixedBufferAttribute fb = f.GetCustomAttribute<FixedBufferAttribute>();
                    if (fb != null) WriteFixed(boxed, f, fb, (IList)Value(fb.ElementType.MakeArrayType(), null));
                    else f.SetValue(boxed, Value(f.FieldType, null));
                }
                Expect(')');
                return boxed;
            }

            internal void Fields(object obj, Type t)
            {
                FieldSet fs = FieldsOf(t);
                Expect('{');
                while (Peek() != '}')
                {
                    string name = Word();
                    int i = Array.IndexOf(fs.Names, name);
                    if (i < 0) { SkipValue(); continue; }
                    FieldInfo f = fs.Fields[i];
                    f.SetValue(obj, Value(f.FieldType, f.GetValue(obj)));
                }
                m_pos++;
            }

            /// <summary>Passes over a value of a field the type no longer has.</summary>
            private void SkipValue()
            {
                char c = Peek();
                if (c == '!') { m_pos++; Word(); c = Peek(); }
                if (c == '"') { Str(); return; }
                if ("([{".IndexOf(c) < 0) { Word(); return; }
                int depth = 0;
                do
                {
                    c = Peek();
                    if (c == '"') { Str(); continue; }
                    if ("([{".IndexOf(c) >= 0) depth++;
                    else if (")]}".IndexOf(c) >= 0) depth--;
                    else { Word(); continue; }
                    m_pos++;
                } while (depth > 0);
            }
        }

        /// <summary>A new object of a type: through its parameterless constructor (any access), else without one.</summary>
        internal static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (c != null) return c.Invoke(null);
            c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(bool) }, null);
            if (c != null) return c.Invoke(new object[] { IntPtr.Zero, false });
            return FormatterServices.GetUninitializedObject(t);
        }

        /// <summary>A new empty collection of a type; a dictionary gets the comparer the old one had.</summary>
        private static object NewCollection(Type t, object old)
        {
            PropertyInfo cmp = old != null && old.GetType() == t ? t.GetProperty("Comparer") : null;
            if (cmp != null)
            {
                ConstructorInfo c = t.GetConstructor(new[] { cmp.PropertyType });
                if (c != null) return c.Invoke(new[] { cmp.GetValue(old) });
            }
            return New(t);
        }

        // --- uses -------------------------------------------------------------------------------

        internal static string Snapshot(DBObject obj)
        {
            var w = new Writer { Memory = true };
            w.Fields(obj, obj.GetType(), false);
            return w.Out.ToString();
        }

        internal static void Restore(DBObject obj, string snapshot)
        {
            new Reader(snapshot) { Memory = true }.Fields(obj, obj.GetType());
        }

        /// <summary>A new object of the same type with the same field values (ids unchanged).</summary>
        internal static DBObject CopyOf(DBObject obj)
        {
            var copy = (DBObject)New(obj.GetType());
            Restore(copy, Snapshot(obj));
            return copy;
        }

        /// <summary>Every object id held anywhere in an object's fields.</summary>
        internal static List<ObjectId> IdsIn(DBObject obj)
        {
            var ids = new List<ObjectId>();
            ScanIds(Snapshot(obj), id => { ids.Add(id); return id; }, null);
            return ids;
        }

        /// <summary>Rewrites every object id in an object's fields through a map.</summary>
        internal static void MapIds(DBObject obj, Func<ObjectId, ObjectId> map)
        {
            var sb = new StringBuilder();
            ScanIds(Snapshot(obj), map, sb);
            Restore(obj, sb.ToString());
        }

        /// <summary>Passes each id token (@key, outside strings) of a memory snapshot through a map, copying to sb if given.</summary>
        private static void ScanIds(string s, Func<ObjectId, ObjectId> map, StringBuilder sb)
        {
            bool inString = false;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (inString)
                {
                    sb?.Append(c);
                    if (c == '\\') { i++; sb?.Append(s[i]); }
                    else if (c == '"') inString = false;
                    continue;
                }
                if (c == '"') inString = true;
                if (c == '@')
                {
                    int j = i + 1;
                    while (j < s.Length && char.IsDigit(s[j])) j++;
                    ObjectId id = map(new ObjectId(new IntPtr(long.Parse(s.Substring(i + 1, j - i - 1), Inv))));
                    sb?.Append('@').Append(id.OldId.ToString(Inv));
                    i = j - 1;
                    continue;
                }
                sb?.Append(c);
            }
        }

        /// <summary>Copies the field values of one object onto another of a type that has them: all of
        /// them below DBObject, or only those a given class declares.</summary>
        internal static void CopyFields(DBObject src, DBObject dst, Type declaredBy)
        {
            DBObject copy = CopyOf(src);
            foreach (FieldInfo f in FieldsOf(src.GetType()).Fields)
                if (declaredBy != null ? f.DeclaringType == declaredBy : f.DeclaringType != typeof(DBObject) && f.DeclaringType.IsAssignableFrom(dst.GetType()))
                    f.SetValue(dst, f.GetValue(copy));
        }

        /// <summary>Copies a whole drawing into an empty database, handles kept (erased objects left out).</summary>
        internal static void CopyDatabase(Database src, Database dst)
        {
            string text = Write(src);
            Read(dst, text);
        }

        /// <summary>
        /// Save and Load handle only the text format described at the top of this file, unlike
        /// AutoCAD, whose Database reads and writes DWG files.
        /// </summary>
        internal static void Save(Database db, string path) => File.WriteAllText(path, Write(db), new UTF8Encoding(false));

        internal static void Load(Database db, string path) => Read(db, File.ReadAllText(path));

        /// <summary>The header of a drawing file, its objects not read (the header's ids are of a database of their own).</summary>
        internal static DatabaseHeader ReadHeader(string path)
        {
            var r = new Reader(File.ReadAllText(path)) { Db = new Database(false, true) };
            var header = new DatabaseHeader();
            if (r.Word() != "DRAWING") throw r.Error("not a drawing");
            r.Word();
            if (r.Word() == "HEADER") r.Fields(header, typeof(DatabaseHeader));
            return header;
        }

        private static string Write(Database db)
        {
            var w = new Writer { Db = db };
            w.Out.Append("DRAWING 1\nHEADER ");
            w.Fields(db.Header, typeof(DatabaseHeader), true);
            w.Out.Append('\n');
            var objects = new List<DBObject>(db.AllObjects());
            objects.Sort((a, b) => a.Handle.Value.CompareTo(b.Handle.Value));
            foreach (DBObject o in objects)
            {
                if (o.IsErased) continue;
                w.Out.Append("OBJECT ").Append(o.Handle.Value.ToString("X")).Append(' ').Append(TypeName(o.GetType())).Append(' ');
                w.Fields(o, o.GetType(), true);
                w.Out.Append('\n');
            }
            w.Out.Append("END\n");
            return w.Out.ToString();
        }

        private static void Read(Database db, string text)
        {
            var r = new Reader(text) { Db = db };
            if (r.Word() != "DRAWING") throw r.Error("not a drawing");
            r.Word();
            db.Clear();
            var header = new DatabaseHeader();
            while (!r.AtEnd)
            {
                string key = r.Word();
                if (key == "END") break;
                if (key == "HEADER") { r.Fields(header, typeof(DatabaseHeader)); continue; }
                if (key != "OBJECT") throw r.Error("OBJECT expected");
                long handle = Convert.ToInt64(r.Word(), 16);
                var obj = (DBObject)New(FindType(r.Word()));
                r.Fields(obj, obj.GetType());
                ObjectId owner = obj.OwnerId;
                db.AddObject(obj, owner, handle);
            }
            long seed = Math.Max(header.HandSeed, db.Header.HandSeed);
            db.Header = header;
            header.HandSeed = seed;
        }
    }
}
