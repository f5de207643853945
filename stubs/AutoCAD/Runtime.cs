// Stand-in for AutoCAD's .NET API: runtime classes, commands and errors (Autodesk.AutoCAD.Runtime).
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Runtime
{
    public class RXObject : IDisposable
    {
        public static RXClass GetClass(Type type) => RXClass.Of(type);
        public virtual object Clone() => MemberwiseClone();
        public virtual void CopyFrom(RXObject other) { }
        public bool IsDisposed { get; private set; }
        public void Dispose() { IsDisposed = true; }
    }

    public sealed class RXClass : RXObject
    {
        static readonly Dictionary<Type, RXClass> classes = new Dictionary<Type, RXClass>();
        static readonly Dictionary<Type, string[]> names = new Dictionary<Type, string[]>
        {
            { typeof(DBObject), new[] { "AcDbObject", "" } }, { typeof(Entity), new[] { "AcDbEntity", "" } },
            { typeof(Line), new[] { "AcDbLine", "LINE" } }, { typeof(Polyline), new[] { "AcDbPolyline", "LWPOLYLINE" } },
            { typeof(DBText), new[] { "AcDbText", "TEXT" } }, { typeof(MText), new[] { "AcDbMText", "MTEXT" } },
            { typeof(BlockReference), new[] { "AcDbBlockReference", "INSERT" } }, { typeof(Surface), new[] { "AcDbSurface", "SURFACE" } },
            { typeof(BlockTableRecord), new[] { "AcDbBlockTableRecord", "BLOCK_RECORD" } }, { typeof(LayerTableRecord), new[] { "AcDbLayerTableRecord", "LAYER" } },
            { typeof(RegAppTableRecord), new[] { "AcDbRegAppTableRecord", "APPID" } }, { typeof(Layout), new[] { "AcDbLayout", "LAYOUT" } },
            { typeof(PlotSettings), new[] { "AcDbPlotSettings", "PLOTSETTINGS" } }, { typeof(DBDictionary), new[] { "AcDbDictionary", "DICTIONARY" } },
            { typeof(BlockTable), new[] { "AcDbBlockTable", "TABLE" } }, { typeof(LayerTable), new[] { "AcDbLayerTable", "TABLE" } },
            { typeof(RegAppTable), new[] { "AcDbRegAppTable", "TABLE" } },
        };

        RXClass(Type t)
        {
            var n = names.TryGetValue(t, out var v) ? v : new[] { "AcDb" + t.Name, t.Name.ToUpperInvariant() };
            Name = n[0];
            DxfName = n[1];
            var b = t.BaseType;
            if (b != null && typeof(RXObject).IsAssignableFrom(b)) MyParent = Of(b);
        }

        internal static RXClass Of(Type t)
        {
            lock (classes)
            {
                if (!classes.TryGetValue(t, out var c)) classes[t] = c = new RXClass(t);
                return c;
            }
        }

        public string Name { get; }
        public string DxfName { get; }
        public RXClass MyParent { get; }
        public bool IsDerivedFrom(RXClass other)
        {
            for (var c = this; c != null; c = c.MyParent) if (c == other) return true;
            return false;
        }
        public override string ToString() => Name;
    }

    [Flags]
    public enum CommandFlags
    {
        Modal = 0, Transparent = 1, UsePickSet = 2, Redraw = 4, NoPerspective = 8, NoMultiple = 16, NoTileMode = 32,
        NoPaperSpace = 64, NoOem = 256, Undefined = 512, InProgress = 1024, Defun = 2048, NoNewStack = 65536,
        NoInternalLock = 131072, DocReadLock = 524288, DocExclusiveLock = 1048576, Session = 2097152, Interruptible = 4194304,
        NoHistory = 8388608, NoUndoMarker = 16777216, NoBlockEditor = 33554432, NoActionRecording = 67108864, ActionMacro = 134217728,
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
        public CommandMethodAttribute(string globalName, CommandFlags flags) : this(globalName) { Flags = flags; }
        public CommandMethodAttribute(string groupName, string globalName, CommandFlags flags) : this(globalName, flags) { GroupName = groupName; }
        public CommandMethodAttribute(string groupName, string globalName, string localizedNameId, CommandFlags flags)
            : this(groupName, globalName, flags) { LocalizedNameId = localizedNameId; }
        public string GlobalName { get; }
        public string GroupName { get; }
        public string LocalizedNameId { get; }
        public CommandFlags Flags { get; }
    }

    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    public enum ErrorStatus
    {
        OK = 0, NotImplementedYet = 3, NotApplicable = 4, InvalidInput = 5, AmbiguousInput = 7, InvalidIndex = 13,
        DuplicateKey = 19, InvalidKey = 20, KeyNotFound = 24, NullObjectId = 82, WasErased = 84, NotOpenForWrite = 86,
        InvalidExtents = 90, DuplicateRecordName = 100, BadDxfSequence = 116, RegappIdNotFound = 137, NoDatabase = 147,
        NotInDatabase = 148, FileNotFound = 150, InvalidDxfCode = 158, DwgNotRecoverable = 202, InvalidPlotInfo = 460,
        WrongObjectType = 34, EndOfFile = 42, NullHandle = 114, UnknownHandle = 115,
    }

    public class Exception : System.Exception
    {
        public Exception() : this(ErrorStatus.NotApplicable) { }
        public Exception(ErrorStatus errorStatus) : this(errorStatus, "e" + errorStatus) { }
        public Exception(ErrorStatus errorStatus, string message) : base(message) { ErrorStatus = errorStatus; }
        public ErrorStatus ErrorStatus { get; }
    }
}
