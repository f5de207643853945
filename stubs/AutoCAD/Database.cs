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
    public enum OpenMode { ForRead = 0, ForWrite = 1, ForNotify = 2 }

    public enum DwgVersion { Unknown = -1, AC1009 = 16, AC1012 = 18, AC1014 = 21, AC1015 = 23, AC1800 = 27, AC1021 = 27, AC1024 = 29, AC1027 = 31, AC1032 = 33, Current = 33, Newest = 33, MC0To0 = 0 }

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

    public struct ObjectId : IComparable<ObjectId>
    {
        readonly DBObject o;
        internal ObjectId(DBObject obj) { o = obj; }
        public static ObjectId Null => default;
        public bool IsNull => o == null;
        public bool IsValid => o?.db != null;
        public bool IsErased => o?.IsErased ?? false;
        public Handle Handle => new Handle(o?.handle ?? 0);
        public Database Database => o?.db;
        public RXClass ObjectClass => o == null ? null : RXClass.Of(o.GetType());
        internal DBObject Obj => o;
        public DBObject GetObject(OpenMode mode) => GetObject(mode, false);
        public DBObject GetObject(OpenMode mode, bool openErased) => Database.Open(this, openErased);
        public DBObject GetObject(OpenMode mode, bool openErased, bool forceOpenOnLockedLayer) => Database.Open(this, openErased);
        public int CompareTo(ObjectId other) => Handle.Value.CompareTo(other.Handle.Value);
        public static bool operator ==(ObjectId a, ObjectId b) => a.o == b.o;
        public static bool operator !=(ObjectId a, ObjectId b) => a.o != b.o;
        public override bool Equals(object obj) => obj is ObjectId i && i.o == o;
        public override int GetHashCode() => o?.GetHashCode() ?? 0;
        public override string ToString() => "(" + Handle.Value + ")";
    }

    public class ObjectIdCollection : IEnumerable<ObjectId>, IDisposable
    {
        readonly List<ObjectId> list = new List<ObjectId>();
        public ObjectIdCollection() { }
        public ObjectIdCollection(ObjectId[] ids) { list.AddRange(ids); }
        public int Count => list.Count;
        public ObjectId this[int index] { get => list[index]; set => list[index] = value; }
        public int Add(ObjectId id) { list.Add(id); return list.Count - 1; }
        public bool Contains(ObjectId id) => list.Contains(id);
        public int IndexOf(ObjectId id) => list.IndexOf(id);
        public void Remove(ObjectId id) => list.Remove(id);
        public void RemoveAt(int index) => list.RemoveAt(index);
        public void Clear() => list.Clear();
        public void CopyTo(ObjectId[] array, int index) => list.CopyTo(array, index);
        public IEnumerator<ObjectId> GetEnumerator() => list.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
        public void Dispose() { }
    }

    public abstract class DBObject : RXObject
    {
        internal Database db;
        internal long handle;
        internal ObjectId owner;
        internal List<TypedValue> xdata = new List<TypedValue>();

        public ObjectId ObjectId => db == null ? ObjectId.Null : new ObjectId(this);
        public Handle Handle => new Handle(handle);
        public Database Database => db;
        public ObjectId OwnerId => owner;
        public bool IsErased { get; private set; }
        public bool IsWriteEnabled { get; private set; }
        public bool IsReadEnabled => true;
        public void UpgradeOpen() => IsWriteEnabled = true;
        public void DowngradeOpen() => IsWriteEnabled = false;
        public void Erase() => Erase(true);
        public virtual void Erase(bool erasing) => IsErased = erasing;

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
            c.owner = ObjectId.Null;
            c.IsErased = false;
            c.xdata = new List<TypedValue>(xdata);
            c.CopyLists();
            return c;
        }

        internal virtual void CopyLists() { }
        public override string ToString() => GetType().FullName;
    }

    public sealed class ResultBuffer : IEnumerable, IDisposable
    {
        readonly List<TypedValue> list = new List<TypedValue>();
        public ResultBuffer() { }
        public ResultBuffer(params TypedValue[] values) { list.AddRange(values); }
        public void Add(TypedValue value) => list.Add(value);
        public void Add(object value) => list.Add((TypedValue)value);
        public TypedValue[] AsArray() => list.ToArray();
        public ResultBufferEnumerator GetEnumerator() => new ResultBufferEnumerator(list);
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }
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

    public enum DxfCode
    {
        Invalid = -9999, XDictionary = -6, PReactors = -5, Operator = -4, XDataStart = -3, FirstEntityId = -2, HeaderId = -2, End = -1,
        Start = 0, Text = 1, XRefPath = 1, ShapeName = 2, BlockName = 2, AttributeTag = 2, SymbolTableName = 2, MlineStyleName = 2,
        SymbolTableRecordName = 2, AttributePrompt = 3, DimStyleName = 3, LinetypeProse = 3, TextFontFile = 3, Description = 3,
        DimPostString = 3, TextBigFontFile = 4, DimensionAlternativePrefixSuffix = 4, CLShapeName = 4, SymbolTableRecordComments = 4,
        Handle = 5, DimensionBlock = 5, LinetypeName = 6, DimBlk1 = 6, TextStyleName = 7, DimBlk2 = 7, LayerName = 8, CLShapeText = 9,
        XCoordinate = 10, YCoordinate = 20, ZCoordinate = 30, Elevation = 38, Thickness = 39, Real = 40, TxtSize = 40,
        TxtStyleXScale = 41, TxtStylePSize = 42, ShapeXOffset = 44, ShapeYOffset = 45, ShapeScale = 46, PixelScale = 47,
        LinetypeScale = 48, DashLength = 49, Angle = 50, ViewportTwist = 51, Visibility = 60, LayerLinetype = 61, Color = 62,
        HasSubentities = 66, ViewportVisibility = 67, ViewportActive = 68, ViewportNumber = 69, Int16 = 70, ViewMode = 71,
        RegAppFlags = 71, TxtStyleFlags = 71, Int32 = 90, Subclass = 100, EmbeddedObjectStart = 101, ControlString = 102,
        DimVarHandle = 105, UcsOrg = 110, UcsOrientationX = 111, UcsOrientationY = 112, XReal = 140, Int64 = 160, XInt16 = 170,
        NormalX = 210, NormalY = 220, NormalZ = 230, XXInt16 = 270, Int8 = 280, RenderMode = 281, Bool = 290, XTextString = 300,
        BinaryChunk = 310, ArbitraryHandle = 320, SoftPointerId = 330, HardPointerId = 340, SoftOwnershipId = 350,
        HardOwnershipId = 360, LineWeight = 370, PlotStyleNameType = 380, PlotStyleNameId = 390, ExtendedInt16 = 400,
        LayoutName = 410, ColorRgb = 420, ColorName = 430, Alpha = 440, Comment = 999, ExtendedDataAsciiString = 1000,
        ExtendedDataRegAppName = 1001, ExtendedDataControlString = 1002, ExtendedDataLayerName = 1003,
        ExtendedDataBinaryChunk = 1004, ExtendedDataHandle = 1005, ExtendedDataXCoordinate = 1010,
        ExtendedDataWorldXCoordinate = 1011, ExtendedDataWorldXDisp = 1012, ExtendedDataWorldXDir = 1013,
        ExtendedDataYCoordinate = 1020, ExtendedDataWorldYCoordinate = 1021, ExtendedDataWorldYDisp = 1022,
        ExtendedDataWorldYDir = 1023, ExtendedDataZCoordinate = 1030, ExtendedDataWorldZCoordinate = 1031,
        ExtendedDataWorldZDisp = 1032, ExtendedDataWorldZDir = 1033, ExtendedDataReal = 1040, ExtendedDataDist = 1041,
        ExtendedDataScale = 1042, ExtendedDataInteger16 = 1070, ExtendedDataInteger32 = 1071,
    }

    public class TransactionManager
    {
        readonly Database db;
        internal readonly List<Transaction> active = new List<Transaction>();
        internal TransactionManager(Database database) { db = database; }
        public Transaction StartTransaction() { var t = new Transaction(this); active.Add(t); return t; }
        public Transaction TopTransaction => active.LastOrDefault();
        public int NumberOfActiveTransactions => active.Count;
        public void AddNewlyCreatedDBObject(DBObject obj, bool add) { }
        public DBObject GetObject(ObjectId id, OpenMode mode) => Database.Open(id, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => Database.Open(id, openErased);
    }

    /// <summary>No undo is kept: changes stay whether or not the transaction is committed.</summary>
    public class Transaction : IDisposable
    {
        internal Transaction(TransactionManager tm) { TransactionManager = tm; }
        public TransactionManager TransactionManager { get; }
        public DBObject GetObject(ObjectId id, OpenMode mode) => Database.Open(id, false);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased) => Database.Open(id, openErased);
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased, bool forceOpenOnLockedLayer) => Database.Open(id, openErased);
        public void AddNewlyCreatedDBObject(DBObject obj, bool add) { }
        public void Commit() => TransactionManager.active.Remove(this);
        public void Abort() => TransactionManager.active.Remove(this);
        public bool IsDisposed { get; private set; }
        public void Dispose() { IsDisposed = true; TransactionManager.active.Remove(this); }
    }

    public abstract class HostApplicationServices
    {
        static Database working;
        public static Database WorkingDatabase
        {
            get => working != null && !working.IsDisposed ? working : ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument?.Database;
            set => working = value;
        }
    }

    public partial class Database : IDisposable
    {
        readonly Dictionary<long, DBObject> objects = new Dictionary<long, DBObject>();
        long next = 1;

        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            TransactionManager = new TransactionManager(this);
            Build();
        }

        public TransactionManager TransactionManager { get; }
        public string Filename { get; internal set; } = "";
        public ObjectId BlockTableId { get; private set; }
        public ObjectId LayerTableId { get; private set; }
        public ObjectId RegAppTableId { get; private set; }
        public ObjectId LayoutDictionaryId { get; private set; }
        public ObjectId PlotSettingsDictionaryId { get; private set; }
        public ObjectId CurrentSpaceId { get; internal set; }
        public ObjectId Clayer { get; set; }
        public bool IsDisposed { get; private set; }
        public void Dispose() => IsDisposed = true;

        /// <summary>Clears the database and builds the default drawing: model and paper space, layer 0, application ACAD, layouts Model and Layout1.</summary>
        internal void Build(long firstHandle = 1)
        {
            foreach (var o in objects.Values) o.db = null;
            objects.Clear();
            next = firstHandle;
            var bt = new BlockTable();
            BlockTableId = Add(bt, ObjectId.Null);
            var lt = new LayerTable();
            LayerTableId = Add(lt, ObjectId.Null);
            var rt = new RegAppTable();
            RegAppTableId = Add(rt, ObjectId.Null);
            LayoutDictionaryId = Add(new DBDictionary(), ObjectId.Null);
            PlotSettingsDictionaryId = Add(new DBDictionary(), ObjectId.Null);
            CurrentSpaceId = bt.Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
            var ps = bt.Add(new BlockTableRecord { Name = BlockTableRecord.PaperSpace });
            Clayer = lt.Add(new LayerTableRecord { Name = "0" });
            rt.Add(new RegAppTableRecord { Name = "ACAD" });
            var ld = Get<DBDictionary>(LayoutDictionaryId);
            ld.SetAt("Model", new Layout(true) { LayoutName = "Model", BlockTableRecordId = CurrentSpaceId });
            ld.SetAt("Layout1", new Layout(false) { LayoutName = "Layout1", BlockTableRecordId = ps, TabOrder = 1 });
        }

        internal DBObject Find(long h) => objects.TryGetValue(h, out var o) ? o : null;

        internal IEnumerable<DBObject> Objects => objects.Values;

        /// <summary>Makes the object resident with the wanted handle when it is free, else with the next one.</summary>
        internal ObjectId Add(DBObject obj, ObjectId owner, long wanted = 0)
        {
            if (obj.db != null) throw new Exception(ErrorStatus.InvalidInput, "eAlreadyInDb");
            long h = wanted > 0 && !objects.ContainsKey(wanted) ? wanted : next;
            next = Math.Max(next, h + 1);
            objects[h] = obj;
            obj.db = this;
            obj.handle = h;
            obj.owner = owner;
            if (obj is BlockTableRecord btr)
                foreach (var e in btr.ents.Where(e => e.db == null)) Add(e, obj.ObjectId);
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

        public ObjectId GetObjectId(bool createIfNotFound, Handle objHandle, int identifier)
        {
            var o = Find(objHandle.Value) ?? throw new Exception(ErrorStatus.UnknownHandle);
            return o.ObjectId;
        }

        public bool TryGetObjectId(Handle handle, out ObjectId id)
        {
            id = Find(handle.Value)?.ObjectId ?? ObjectId.Null;
            return !id.IsNull;
        }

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

    public enum DuplicateRecordCloning { NotApplicable = 0, Ignore = 1, Replace = 2, Xref = 3, MangleName = 4, Merge = 5 }

    public sealed class IdMapping : IDisposable
    {
        public void Dispose() { }
    }

    public abstract class SymbolTable : DBObject, IEnumerable
    {
        internal readonly List<SymbolTableRecord> records = new List<SymbolTableRecord>();
        internal SymbolTableRecord Find(string name) =>
            records.FirstOrDefault(r => !r.IsErased && string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
        public bool Has(string key) => Find(key) != null;
        public bool Has(ObjectId id) => records.Any(r => !r.IsErased && r.ObjectId == id);
        public ObjectId this[string key] => (Find(key) ?? throw new Exception(ErrorStatus.KeyNotFound)).ObjectId;

        public ObjectId Add(SymbolTableRecord value) => Add(value, 0);

        internal ObjectId Add(SymbolTableRecord value, long wanted)
        {
            if (db == null) throw new Exception(ErrorStatus.NoDatabase);
            if (string.IsNullOrEmpty(value.Name)) throw new Exception(ErrorStatus.InvalidInput);
            if (Has(value.Name)) throw new Exception(ErrorStatus.DuplicateRecordName);
            records.Add(value);
            return db.Add(value, ObjectId, wanted);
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
        public string Description { get; set; } = "";
    }

    public sealed class BlockTableRecord : SymbolTableRecord, IEnumerable
    {
        internal List<Entity> ents = new List<Entity>();
        public static string ModelSpace => "*Model_Space";
        public static string PaperSpace => "*Paper_Space";
        public string Comments { get; set; } = "";
        public Point3d Origin { get; set; }
        public bool IsLayout => Name.StartsWith("*Model_Space", StringComparison.OrdinalIgnoreCase) || Name.StartsWith("*Paper_Space", StringComparison.OrdinalIgnoreCase);
        public bool IsAnonymous => Name.StartsWith("*");

        public ObjectId AppendEntity(Entity entity) => Append(entity, 0);

        internal ObjectId Append(Entity entity, long wanted)
        {
            if (entity.db != null) throw new Exception(ErrorStatus.InvalidInput, "eAlreadyInDb");
            ents.Add(entity);
            return db == null ? ObjectId.Null : db.Add(entity, ObjectId, wanted);
        }

        internal IEnumerable<Entity> Live => ents.Where(e => !e.IsErased);
        public BlockTableRecordEnumerator GetEnumerator() => new BlockTableRecordEnumerator(this);
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public ObjectIdCollection GetBlockReferenceIds(bool directOnly, bool forceValidity)
        {
            var c = new ObjectIdCollection();
            if (db != null)
                foreach (var r in db.Objects.OfType<BlockReference>().Where(r => !r.IsErased && r.BlockTableRecord == ObjectId).OrderBy(r => r.handle))
                    c.Add(r.ObjectId);
            return c;
        }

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
        public int Count => entries.Count;
        public bool Contains(string key) => IndexOf(key) >= 0;
        public bool Contains(ObjectId id) => entries.Any(e => e.Value == id);
        public ObjectId GetAt(string key) => IndexOf(key) is int i && i >= 0 ? entries[i].Value : throw new Exception(ErrorStatus.KeyNotFound);

        public ObjectId SetAt(string searchKey, DBObject newValue)
        {
            var id = newValue.db == null ? db.Add(newValue, ObjectId) : newValue.ObjectId;
            int i = IndexOf(searchKey);
            if (i >= 0) entries[i] = new DBDictionaryEntry(searchKey, id); else entries.Add(new DBDictionaryEntry(searchKey, id));
            return id;
        }

        public void Remove(string key) { int i = IndexOf(key); if (i < 0) throw new Exception(ErrorStatus.KeyNotFound); entries.RemoveAt(i); }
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
    public enum ColorMethod { ByLayer = 192, ByBlock = 193, ByColor = 194, ByAci = 195, ByPen = 196, Foreground = 197, LayerOff = 198, LayerFrozen = 199, None = 200 }

    public sealed class Color
    {
        Color(ColorMethod m, short i) { ColorMethod = m; ColorIndex = i; }
        public static Color FromColorIndex(ColorMethod colorMethod, short colorIndex) =>
            colorIndex == 256 ? new Color(ColorMethod.ByLayer, 256) : colorIndex == 0 ? new Color(ColorMethod.ByBlock, 0) : new Color(colorMethod, colorIndex);
        public ColorMethod ColorMethod { get; }
        public short ColorIndex { get; }
        public bool IsByLayer => ColorMethod == ColorMethod.ByLayer;
        public bool IsByBlock => ColorMethod == ColorMethod.ByBlock;
        public bool IsByAci => ColorMethod == ColorMethod.ByAci;
        public override bool Equals(object o) => o is Color c && c.ColorMethod == ColorMethod && c.ColorIndex == ColorIndex;
        public override int GetHashCode() => ColorIndex;
        public override string ToString() => IsByLayer ? "BYLAYER" : IsByBlock ? "BYBLOCK" : ColorIndex.ToString();
    }
}
