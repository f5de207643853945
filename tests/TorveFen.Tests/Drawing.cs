using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.Windows;
using TorveFen;
using AcApp = Autodesk.AutoCAD.ApplicationServices.Core.Application;

// Steps the tests share: building and reading a drawing through the stand-in, finding a form's
// controls, and loading the plug-in as the host does.
static class Drawing
{
    public static ObjectId Append(Database db, Entity ent) => Append(db, ent, db.CurrentSpaceId);

    public static ObjectId Append(Database db, Entity ent, ObjectId spaceId)
    {
        using (Transaction tr = db.TransactionManager.StartTransaction())
        {
            var space = (BlockTableRecord)tr.GetObject(spaceId, OpenMode.ForWrite);
            ObjectId id = space.AppendEntity(ent);
            tr.AddNewlyCreatedDBObject(ent, true);
            tr.Commit();
            return id;
        }
    }

    public static List<T> Space<T>(Database db) where T : Entity
    {
        using (var tr = db.TransactionManager.StartTransaction())
            return ((BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForRead)).Cast<ObjectId>()
                .Select(id => tr.GetObject(id, OpenMode.ForRead)).OfType<T>().ToList();
    }

    public static T Control<T>(Form f, string name) where T : Control => (T)f.Controls.Find(name, true)[0];

    public static void LoadPlugin()
    {
        Type init = typeof(acSubFunction).Assembly.GetTypes().Single(t => typeof(IExtensionApplication).IsAssignableFrom(t));
        ((IExtensionApplication)Activator.CreateInstance(init, true)).Initialize();
        ComponentManager.RaiseItemInitialized();
    }

    public static int TorreroMenus()
    {
        dynamic bar = AcApp.MenuBar;
        int found = 0;
        for (int i = 0; i < bar.Count; i++) if (bar.Item(i).Name == "TORRERO") found++;
        return found;
    }
}
