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
        public void Dispose() { }
    }

    public sealed class RXClass : RXObject
    {
        static readonly Dictionary<Type, string> names = new Dictionary<Type, string>
        {
            { typeof(Entity), "" }, { typeof(Polyline), "LWPOLYLINE" }, { typeof(DBText), "TEXT" }, { typeof(BlockReference), "INSERT" },
        };

        RXClass(Type t) { DxfName = names.TryGetValue(t, out var n) ? n : t.Name.ToUpperInvariant(); }
        internal static RXClass Of(Type t) => new RXClass(t);
        public string DxfName { get; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName) { GlobalName = globalName; }
        public string GlobalName { get; }
    }

    public interface IExtensionApplication
    {
        void Initialize();
        void Terminate();
    }

    public enum ErrorStatus
    {
        InvalidInput = 5, InvalidIndex = 13, KeyNotFound = 24, NullObjectId = 82, WasErased = 84, InvalidExtents = 90, DuplicateRecordName = 100,
        BadDxfSequence = 116, RegappIdNotFound = 137, NoDatabase = 147, NotInDatabase = 148, InvalidPlotInfo = 460, WrongObjectType = 34,
    }

    public class Exception : System.Exception
    {
        public Exception(ErrorStatus errorStatus) : this(errorStatus, "e" + errorStatus) { }
        public Exception(ErrorStatus errorStatus, string message) : base(message) { }
    }
}
