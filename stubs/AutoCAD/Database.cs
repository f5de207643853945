// Stand-in for AutoCAD's .NET API: the in-memory drawing database (Autodesk.AutoCAD.DatabaseServices).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Exception = Autodesk.AutoCAD.Runtime.Exception;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public enum OpenMode { ForRead = 0, ForWrite = 1 }

    public enum DwgVersion { AC1024 = 29, Current = 33 }

    public struct Handle
    {
        public Handle(long value) { Value = value; }
        public long Value { get; }
        public static bool operator ==(Handle a, Handle b) => a.Value == b.Value;
        public static bool operator !=(Handle a, Handle b) => a.Value != b.Value;
        public override bool Equals(object o) => o is Handle h && h.Value == Value;
        public override int GetHashCode() => Value.GetHashCode();
        public override string ToString() => Value.ToString("X");
    }

    public struct ObjectId
    {
        readonly DBObject o;
        internal ObjectId(DBObject obj) { o = obj; }
        public static ObjectId Null => default;
        public bool IsNull => o == null;
        public bool IsErased => o?.IsErased ?? false;
        public Handle Handle => new Handle(o?.handle ?? 0);
        public Database Database => o?.db;
        internal DBObject Obj => o;
        public DBObject GetObject(OpenMode mode) => GetObject(mode, false);
        /// <summary>
        /// The mode is ignored and no transaction is needed here, whereas AutoCAD's
        /// ObjectId.GetObject opens the object through the top transaction and fails when there is
        /// none.
        /// </summary>
        public DBObject GetObject(OpenMode mode, bool openErased) => Database.Open(this, openErased);
        public static bool operator ==(ObjectId a, ObjectId b) => a.o == b.o;
        public static bool operator !=(ObjectId a, ObjectId b) => a.o != b.o;
        public override bool Equals(object obj) => obj is ObjectId i && i.o == o;
        public override int GetHashCode() => o?.GetHashCode() ?? 0;
        public override string ToString() => "(" + Handle.Value + ")";
    }

    public class ObjectIdCollection : IEnumerable<ObjectId>
    {
        readonly List<ObjectId> list = new List<ObjectId>();
        public ObjectIdCollection() { }
        public ObjectIdCollection(ObjectId[] ids) { list.AddRange(ids); }
        public int Count => list.Count;
        public int Add(ObjectId id) { list.Add(id); return list.Count - 1; }
        public IEnumerator<ObjectId> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }

    public abstract class DBObject : RXObject
    {
        internal Database db;
        internal long handle;
        internal List<TypedValue> xdata = new List<TypedValue>();

        public ObjectId ObjectId => db == null ? ObjectId.Null : new ObjectId(this);
        public Handle Handle => new Handle(handle);
        public Database Database => db;
        public bool IsErased { get; private set; }
        /// <summary>
        /// These do nothing here: objects are never really opened, so an object taken ForRead can
        /// still be changed, where AutoCAD throws eNotOpenForWrite.
        /// </summary>
        public void UpgradeOpen() { }
        public void DowngradeOpen() { }
        /// <summary>
        /// Only a flag is set here, with no open-mode check; erased objects stay in their tables
        /// and blocks and are filtered out where they are read.
        /// </summary>
        public void Erase() => IsErased = true;

        /// <summary>Setting replaces the data of every application named by a 1001 group; other applications keep theirs.</summary>
        public ResultBuffer XData
        {
            get => xdata.Count == 0 ? null : new ResultBuffer(xdata.ToArray());
            set
            {
                var groups = new List<List<TypedValue>>();
                foreach (var tv in value?.AsArray() ?? new TypedValue[0])
                {
                    if (tv.TypeCode == 1001) groups.Add(new List<TypedValue> { tv });
                    else if (groups.Count == 0) throw new Exception(ErrorStatus.BadDxfSequence);
                    else groups[groups.Count - 1].Add(tv);
                }
                foreach (var g in groups)
                    if (db != null && !db.HasRegApp((string)g[0].Value)) throw new Exception(ErrorStatus.RegappIdNotFound);
                foreach (var g in groups)
                {
                    RemoveXData((string)g[0].Value);
                    if (g.Count > 1) xdata.AddRange(g);
                }
            }
        }

        void RemoveXData(string app)
        {
            int i = AppStart(app);
            if (i < 0) return;
            int j = i + 1;
            while (j < xdata.Count && xdata[j].TypeCode != 1001) j++;
            xdata.RemoveRange(i, j - i);
        }

        int AppStart(string app) => xdata.FindIndex(t => t.TypeCode == 1001 && string.Equals((string)t.Value, app, StringComparison.OrdinalIgnoreCase));

        public ResultBuffer GetXDataForApplication(string applicationName)
        {
            int i = AppStart(applicationName);
            if (i < 0) return null;
            var r = new ResultBuffer(xdata[i]);
            for (int j = i + 1; j < xdata.Count && xdata[j].TypeCode != 1001; j++) r.Add(xdata[j]);
            return r;
        }

        /// <summary>A copy that belongs to no database, with its own XData.</summary>
        public override object Clone()
        {
            var c = (DBObject)MemberwiseClone();
            c.db = null;
            c.handle = 0;
            c.IsErased = false;
            c.xdata = new List<TypedValue>(xdata);
            c.CopyLists();
            return c;
        }

        internal virtual void CopyLists() { }
        public override string ToString() => GetType().FullName;
    }

    public sealed class ResultBuffer : IEnumerable
    {
        readonly List<TypedValue> list = new List<TypedValue>();
        public ResultBuffer(params TypedValue[] values) { list.AddRange(values); }
        public void Add(TypedValue value) => list.Add(value);
        public TypedValue[] AsArray() => list.ToArray();
        public ResultBufferEnumerator GetEnumerator() => new ResultBufferEnumerator(list);
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public override string ToString() => "(" + string.Join(",", list.Select(t => t.ToString())) + ")";
    }

    public sealed class ResultBufferEnumerator : IEnumerator
    {
        readonly List<TypedValue> list;
        int i = -1;
        internal ResultBufferEnumerator(List<TypedValue> l) { list = l; }
        public TypedValue Current => list[i];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++i < list.Count;
        public void Reset() => i = -1;
    }

    public struct TypedValue
    {
        public TypedValue(int typeCode) : this(typeCode, null) { }
        public TypedValue(int typeCode, object value) { TypeCode = (short)typeCode; Value = value; }
        public short TypeCode { get; }
        public object Value { get; }
        public static bool operator ==(TypedValue a, TypedValue b) => a.TypeCode == b.TypeCode && Equals(a.Value, b.Value);
        public static bool operator !=(TypedValue a, TypedValue b) => !(a == b);
        public override bool Equals(object o) => o is TypedValue t && t == this;
        public override int GetHashCode() => TypeCode ^ (Value?.GetHashCode() ?? 0);
        public override string ToString() => "(" + TypeCode + "," + Value + ")";
    }

    public enum DxfCode { Start = 0, ExtendedDataAsciiString = 1000, ExtendedDataRegAppName = 1001 }

    public class TransactionManager
    {
        internal TransactionManager() { }
        public Transaction StartTransaction() => new Transaction();
        /// <summary>
        /// This does nothing here; objects join the database when they are added to a table, a
        /// block or a dictionary.
        /// </summary>
        public void AddNewlyCreatedDBObject(DBObject obj, bool add) { }
    }

    /// <summary>No undo is kept: changes stay whether or not the transaction is committed.</summary>
    public class Transaction : IDisposable
    {
        internal Transaction() { }
        /// <summary>
        /// The mode is ignored here, so a ForRead object can be modified, unlike in AutoCAD.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode) => Database.Open(id, false);
        public void AddNewlyCreatedDBObject(DBObject obj, bool add) { }
        public void Commit() { }
        public void Dispose() { }
    }

    public partial class Database : IDisposable
    {
        readonly Dictionary<long, DBObject> objects = new Dictionary<long, DBObject>();
        long next = 1;

        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            TransactionManager = new TransactionManager();
            Build();
        }

        public TransactionManager TransactionManager { get; }
        public ObjectId BlockTableId { get; private set; }
        public ObjectId LayerTableId { get; private set; }
        public ObjectId RegAppTableId { get; private set; }
        public ObjectId LayoutDictionaryId { get; private set; }
        public ObjectId PlotSettingsDictionaryId { get; private set; }
        public ObjectId CurrentSpaceId { get; internal set; }
        public ObjectId Clayer { get; set; }
        /// <summary>
        /// Dispose frees nothing here, unlike AutoCAD, where it releases the database.
        /// </summary>
        public void Dispose() { }

        /// <summary>Clears the database and builds the default drawing: model and paper space, layer 0, application ACAD, layouts Model and Layout1.</summary>
        internal void Build(long firstHandle = 1)
        {
            foreach (var o in objects.Values) o.db = null;
            objects.Clear();
            next = firstHandle;
            var bt = new BlockTable();
            BlockTableId = Add(bt);
            var lt = new LayerTable();
            LayerTableId = Add(lt);
            var rt = new RegAppTable();
            RegAppTableId = Add(rt);
            LayoutDictionaryId = Add(new DBDictionary());
            PlotSettingsDictionaryId = Add(new DBDictionary());
            CurrentSpaceId = bt.Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
            bt.Add(new BlockTableRecord { Name = BlockTableRecord.PaperSpace });
            Clayer = lt.Add(new LayerTableRecord { Name = "0" });
            rt.Add(new RegAppTableRecord { Name = "ACAD" });
            var ld = Get<DBDictionary>(LayoutDictionaryId);
            ld.SetAt("Model", new Layout(true) { LayoutName = "Model" });
            ld.SetAt("Layout1", new Layout(false) { LayoutName = "Layout1" });
        }

        internal DBObject Find(long h) => objects.TryGetValue(h, out var o) ? o : null;

        /// <summary>Makes the object resident with the wanted handle when it is free, else with the next one.</summary>
        internal ObjectId Add(DBObject obj, long wanted = 0)
        {
            if (obj.db != null) throw new Exception(ErrorStatus.InvalidInput, "eAlreadyInDb");
            long h = wanted > 0 && !objects.ContainsKey(wanted) ? wanted : next;
            next = Math.Max(next, h + 1);
            objects[h] = obj;
            obj.db = this;
            obj.handle = h;
            if (obj is BlockTableRecord btr)
                foreach (var e in btr.ents.Where(e => e.db == null)) Add(e);
            if (obj is Entity ent && ent.layer == null) ent.layer = Get<LayerTableRecord>(Clayer)?.Name ?? "0";
            return obj.ObjectId;
        }

        internal static DBObject Open(ObjectId id, bool openErased)
        {
            if (id.IsNull) throw new Exception(ErrorStatus.NullObjectId);
            var o = id.Obj;
            if (o.db == null) throw new Exception(ErrorStatus.NotInDatabase);
            if (o.IsErased && !openErased) throw new Exception(ErrorStatus.WasErased);
            return o;
        }

        internal T Get<T>(ObjectId id) where T : DBObject => (T)id.Obj;

        /// <summary>Gives the object the wanted handle when that is free.</summary>
        internal void Rehandle(DBObject o, long h)
        {
            if (h <= 0 || h == o.handle || objects.ContainsKey(h)) return;
            objects.Remove(o.handle);
            objects[o.handle = h] = o;
            next = Math.Max(next, h + 1);
        }
        internal bool HasRegApp(string name) => Get<RegAppTable>(RegAppTableId).Has(name);

        /// <summary>Copies block definitions (with their entities, XData, layers, applications and nested definitions) into another database; only block table records are supported, and a definition whose name is already there is kept (Ignore).</summary>
        public void WblockCloneObjects(ObjectIdCollection identifiers, ObjectId id, IdMapping mapping, DuplicateRecordCloning cloning, bool deferTranslation)
        {
            foreach (var bid in identifiers) CloneBlock(bid, id.Database);
        }

        ObjectId CloneBlock(ObjectId bid, Database to)
        {
            var src = Get<BlockTableRecord>(bid);
            var bt = to.Get<BlockTable>(to.BlockTableId);
            if (bt.Has(src.Name)) return bt[src.Name];
            var btr = (BlockTableRecord)src.Clone();
            bt.Add(btr);
            foreach (var e in src.Live)
            {
                var lt = to.Get<LayerTable>(to.LayerTableId);
                if (!lt.Has(e.Layer)) lt.Add((SymbolTableRecord)Get<LayerTable>(LayerTableId).Find(e.Layer).Clone());
                foreach (var tv in e.xdata.Where(t => t.TypeCode == 1001))
                    if (!to.HasRegApp((string)tv.Value)) to.Get<RegAppTable>(to.RegAppTableId).Add(new RegAppTableRecord { Name = (string)tv.Value });
                var c = (Entity)e.Clone();
                if (c is BlockReference r) r.BlockTableRecord = CloneBlock(r.BlockTableRecord, to);
                btr.AppendEntity(c);
            }
            return btr.ObjectId;
        }
    }

    public enum DuplicateRecordCloning { Ignore = 1 }

    public sealed class IdMapping { }

    public abstract class SymbolTable : DBObject, IEnumerable
    {
        internal readonly List<SymbolTableRecord> records = new List<SymbolTableRecord>();
        internal SymbolTableRecord Find(string name) =>
            records.FirstOrDefault(r => !r.IsErased && string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
        public bool Has(string key) => Find(key) != null;
        public ObjectId this[string key] => (Find(key) ?? throw new Exception(ErrorStatus.KeyNotFound)).ObjectId;

        public ObjectId Add(SymbolTableRecord value) => Add(value, 0);

        internal ObjectId Add(SymbolTableRecord value, long wanted)
        {
            if (db == null) throw new Exception(ErrorStatus.NoDatabase);
            if (string.IsNullOrEmpty(value.Name)) throw new Exception(ErrorStatus.InvalidInput);
            if (Has(value.Name)) throw new Exception(ErrorStatus.DuplicateRecordName);
            records.Add(value);
            return db.Add(value, wanted);
        }

        public SymbolTableEnumerator GetEnumerator() => new SymbolTableEnumerator(records.Where(r => !r.IsErased).Select(r => r.ObjectId).ToList());
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class SymbolTableEnumerator : IEnumerator<ObjectId>
    {
        readonly List<ObjectId> ids;
        int i = -1;
        internal SymbolTableEnumerator(List<ObjectId> list) { ids = list; }
        public ObjectId Current => ids[i];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++i < ids.Count;
        public void Reset() => i = -1;
        public void Dispose() { }
    }

    public abstract class SymbolTableRecord : DBObject
    {
        public string Name { get; set; } = "";
    }

    public sealed class BlockTable : SymbolTable { }
    public sealed class LayerTable : SymbolTable { }
    public sealed class RegAppTable : SymbolTable { }
    public sealed class RegAppTableRecord : SymbolTableRecord { }

    public sealed class LayerTableRecord : SymbolTableRecord
    {
        public Color Color { get; set; } = Color.FromColorIndex(ColorMethod.ByAci, 7);
        public bool IsPlottable { get; set; } = true;
        public bool IsOff { get; set; }
        public bool IsFrozen { get; set; }
        public bool IsLocked { get; set; }
    }

    public sealed class BlockTableRecord : SymbolTableRecord, IEnumerable
    {
        internal List<Entity> ents = new List<Entity>();
        public static string ModelSpace => "*Model_Space";
        public static string PaperSpace => "*Paper_Space";
        public string Comments { get; set; } = "";
        public Point3d Origin { get; set; }

        public ObjectId AppendEntity(Entity entity) => Append(entity, 0);

        internal ObjectId Append(Entity entity, long wanted)
        {
            if (entity.db != null) throw new Exception(ErrorStatus.InvalidInput, "eAlreadyInDb");
            ents.Add(entity);
            return db == null ? ObjectId.Null : db.Add(entity, wanted);
        }

        internal IEnumerable<Entity> Live => ents.Where(e => !e.IsErased);
        public BlockTableRecordEnumerator GetEnumerator() => new BlockTableRecordEnumerator(this);
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal override void CopyLists() => ents = new List<Entity>();
    }

    /// <summary>Walks the live entities of a block; Reset rewinds and takes in entities added since.</summary>
    public sealed class BlockTableRecordEnumerator : IEnumerator<ObjectId>
    {
        readonly BlockTableRecord btr;
        List<ObjectId> ids;
        int i = -1;
        internal BlockTableRecordEnumerator(BlockTableRecord b) { btr = b; Reset(); }
        public ObjectId Current => ids[i];
        object IEnumerator.Current => Current;
        public bool MoveNext() => ++i < ids.Count;
        public void Reset() { ids = btr.Live.Select(e => e.ObjectId).ToList(); i = -1; }
        public void Dispose() { }
    }

    public struct DBDictionaryEntry
    {
        public DBDictionaryEntry(string key, ObjectId value) { Key = key; Value = value; }
        public string Key { get; }
        public ObjectId Value { get; }
    }

    public sealed class DBDictionary : DBObject, IEnumerable
    {
        readonly List<DBDictionaryEntry> entries = new List<DBDictionaryEntry>();
        int IndexOf(string key) => entries.FindIndex(e => string.Equals(e.Key, key, StringComparison.OrdinalIgnoreCase));
        public bool Contains(string key) => IndexOf(key) >= 0;
        public ObjectId GetAt(string key) => IndexOf(key) is int i && i >= 0 ? entries[i].Value : throw new Exception(ErrorStatus.KeyNotFound);

        public ObjectId SetAt(string searchKey, DBObject newValue)
        {
            var id = newValue.db == null ? db.Add(newValue) : newValue.ObjectId;
            int i = IndexOf(searchKey);
            if (i >= 0) entries[i] = new DBDictionaryEntry(searchKey, id); else entries.Add(new DBDictionaryEntry(searchKey, id));
            return id;
        }

        public IEnumerator<DBDictionaryEntry> GetEnumerator() => entries.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class ViewTableRecord : SymbolTableRecord
    {
        public Point2d CenterPoint { get; set; }
        public double Height { get; set; } = 297;
        public double Width { get; set; } = 420;
    }
}

namespace Autodesk.AutoCAD.Colors
{
    public enum ColorMethod { ByAci = 195 }

    public sealed class Color
    {
        Color(short i) { ColorIndex = i; }
        public static Color FromColorIndex(ColorMethod colorMethod, short colorIndex) => new Color(colorIndex);
        public short ColorIndex { get; }
    }
}
