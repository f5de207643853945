/*
 * Provides helpers for the layer table of a drawing database. AddLayer returns the id of a named
 * layer, creating it if needed. The setters take that id and each changes one property in its own
 * transaction, opened from the layer's database.
 */
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;

namespace TorveFen
{
    public static class LayerTools
    {
        /// <summary>
        /// 返回图层，不存在时新建
        /// </summary>
        public static ObjectId AddLayer(Database db, string name, bool setCurrent)
        {
            // An existing layer is returned as found, and none of its properties are reset; only
            // setCurrent acts on it.
            ObjectId id;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                LayerTable lt = (LayerTable)trans.GetObject(db.LayerTableId, OpenMode.ForRead);
                if (lt.Has(name))
                {
                    id = lt[name];
                }
                else
                {
                    LayerTableRecord ltr = new LayerTableRecord();
                    ltr.Name = name;
                    // The table is opened for read and is upgraded to write only when a new record
                    // has to be added.
                    lt.UpgradeOpen();
                    id = lt.Add(ltr);
                    trans.AddNewlyCreatedDBObject(ltr, true);
                }
                if (setCurrent) db.Clayer = id;
                trans.Commit();
            }
            return id;
        }

        public static void SetLayerUnplottable(ObjectId layerId, bool unplottable)
        {
            using (Transaction trans = layerId.Database.TransactionManager.StartTransaction())
            {
                LayerTableRecord ltr = (LayerTableRecord)trans.GetObject(layerId, OpenMode.ForWrite);
                // The flag is inverted, so passing false makes the layer plottable.
                ltr.IsPlottable = !unplottable;
                trans.Commit();
            }
        }

        public static void SetLayerColor(ObjectId layerId, short colorIndex)
        {
            using (Transaction trans = layerId.Database.TransactionManager.StartTransaction())
            {
                LayerTableRecord ltr = (LayerTableRecord)trans.GetObject(layerId, OpenMode.ForWrite);
                // The color is set by ACI index. The caller passes 7.
                ltr.Color = Color.FromColorIndex(ColorMethod.ByAci, colorIndex);
                trans.Commit();
            }
        }
    }
}
