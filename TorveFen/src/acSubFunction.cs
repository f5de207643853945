/*
 * Helpers for recognising, creating and inserting print frames in an AutoCAD drawing, plus reading
 * title-area text and a two-key Config.ini. acGetFramePLinfo matches a box's width and height
 * against the standard frame list at a rounded scale, upright or turned a quarter, and gives the
 * frame index, scale and turn. acGetposition turns that result into an insertion point.
 * acGetFrameName and acMakeBlockTableRecord then build a block definition whose Comments carry a
 * "DYK-franking;name;scale" marker, and acInsertFrame places it inside the caller's transaction.
 * isPrintFrame, acHasFrameBlock and GetCustomFrameNames read those Comments markers back later.
 * Methods that call ObjectId.GetObject directly rely on a transaction the caller has already
 * started.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using ClassLibrary1;
using FormsTest2;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace TorveFen
{
    /// <summary>
    /// 打印框的识别、创建和插入，以及标题区域文字和配置文件的读写
    /// </summary>
    public static class acSubFunction
    {
        /// <summary>
        /// 当前图纸的所有布局名称
        /// </summary>
        public static StringCollection GetDocLayName()
        {
            StringCollection names = new StringCollection();
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                // The layout dictionary's keys are the layout names, so the model layout's name is
                // listed along with the paper layouts.
                DBDictionary layouts = (DBDictionary)trans.GetObject(db.LayoutDictionaryId, OpenMode.ForRead);
                foreach (DBDictionaryEntry entry in layouts)
                {
                    names.Add(entry.Key);
                }
                trans.Commit();
            }
            return names;
        }

        /// <summary>
        /// 当前空间所有图元的范围
        /// </summary>
        public static Extents3d acGetCurrentSpaceExt(Document doc)
        {
            Database db = doc.Database;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTableRecord space = (BlockTableRecord)trans.GetObject(db.CurrentSpaceId, OpenMode.ForRead);
                // Result is the union of every entity's extents in whichever space is current; an
                // empty space yields a default Extents3d (see GetExtents3dInBlockReference).
                Extents3d ext = GetExtents3dInBlockReference(space, trans);
                trans.Commit();
                return ext;
            }
        }

        /// <summary>
        /// 读取Frame.db中的标准图框
        /// </summary>
        public static List<Frame> acGetFrameList()
        {
            // A fresh Frame instance is built on each call, so callers get a new list every time
            // rather than a shared one.
            return new Frame().Frames;
        }

        /// <summary>
        /// 块参照的块定义是否已是打印框或自定义图框
        /// </summary>
        public static bool isPrintFrame(BlockReference br, List<Frame> frames)
        {
            BlockTableRecord btr = (BlockTableRecord)br.BlockTableRecord.GetObject(OpenMode.ForRead);
            // Comments is split on ';': field 0 is the marker and field 1 the frame name, e.g.
            // "DYK-franking;A3;100" gives "DYK-franking" and "A3". Split always yields at least
            // one field, so s[0] is safe even for empty Comments. A value without ';' fails the
            // Length test before s[1] is read.
            string[] s = (btr.Comments ?? "").Split(';');
            // A marked block whose frame name is no longer in frames is not treated as a print
            // frame.
            return (s[0] == "DYK-franking" || s[0] == "TZK-franking") && s.Length > 1 && frames.Exists(f => f.Name == s[1]);
        }

        /// <summary>
        /// ext（块定义坐标）按块参照放置后，是否已有打印框覆盖
        /// </summary>
        public static bool acHasFrameBlock(Extents3d ext, BlockReference br, Editor ed)
        {
            Extents3d world = ext;
            // ext is in the block definition's coordinates; applying the reference's transform
            // puts it in the same space as other references' GeometricExtents.
            world.TransformBy(br.BlockTransform);
            SelectionFilter filter = new SelectionFilter(new[] { new TypedValue((int)DxfCode.Start, "INSERT") });
            PromptSelectionResult psr = ed.SelectAll(filter);
            // No block references at all (or a failed selection) means no frame can cover the box.
            if (psr.Status != PromptStatus.OK) return false;
            foreach (ObjectId id in psr.Value.GetObjectIds())
            {
                BlockReference other = id.GetObject(OpenMode.ForRead) as BlockReference;
                BlockTableRecord btr = (BlockTableRecord)other.BlockTableRecord.GetObject(OpenMode.ForRead);
                // Only DYK-franking blocks count here, not TZK-franking ones, and the match needs
                // both corners within 0.01 of the box (Extents3dEqual), so a frame at another
                // scale or offset does not count.
                if ((btr.Comments ?? "").StartsWith("DYK-franking") && Extents3dEqual(other.GeometricExtents, world))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 多段线的宽高是否为某标准图框在某比例下的宽高（含旋转90度）
        /// </summary>
        public static acFramePLinfo acGetFramePLinfo(Polyline pl, List<Frame> frames, double tolerance)
        {
            // The polyline's axis-aligned extents are compared, so a rectangle drawn at an angle
            // other than a multiple of 90° will not match its true size.
            return acGetFramePLinfo(pl.GeometricExtents, frames, tolerance);
        }

        public static acFramePLinfo acGetFramePLinfo(Extents3d ext, List<Frame> frames)
        {
            // A tolerance of 0.1 frame units, multiplied by the scale in the comparison (0.1 × 100
            // = 10 drawing units at scale 100).
            return acGetFramePLinfo(ext, frames, 0.1);
        }

        /// <summary>
        /// 比例取整（小于1时保留两位小数），宽高与图框尺寸×比例之差不超过tolerance×比例即为匹配
        /// </summary>
        static acFramePLinfo acGetFramePLinfo(Extents3d ext, List<Frame> frames, double tolerance)
        {
            double w = ext.MaxPoint.X - ext.MinPoint.X;
            double h = ext.MaxPoint.Y - ext.MinPoint.Y;
            for (int i = 0; i < frames.Count; i++)
            {
                // Turn 0 compares the frame upright, turn 1 with width and height swapped; the
                // first frame in list order that matches either way wins.
                for (int turn = 0; turn < 2; turn++)
                {
                    double fw = turn == 0 ? frames[i].Width : frames[i].Height;
                    double fh = turn == 0 ? frames[i].Height : frames[i].Width;
                    // Frames with a zero or negative size are skipped, which also keeps the
                    // division below from failing.
                    if (fw <= 0 || fh <= 0) continue;
                    double scale = w / fw;
                    // Example: frame 420×297, box 29700×42000. Turn 0 gives 29700/420 = 70.71,
                    // rounded to 71, and 71×420 = 29820 is 120 off, which exceeds 7.1, so no
                    // match. Turn 1 gives 29700/297 = 100 and both sides agree, so the result is
                    // scale 100 with Rotation true. A box 210 wide on a 420 frame gives 0.5.
                    scale = scale >= 1 ? Math.Round(scale) : Math.Round(scale, 2);
                    // scale > 0 rejects boxes so small that the rounded scale is 0, where any size
                    // would otherwise pass with a zero tolerance.
                    if (scale > 0 && Math.Abs(w - fw * scale) <= tolerance * scale && Math.Abs(h - fh * scale) <= tolerance * scale)
                    {
                        return new acFramePLinfo { isFrame = true, Index = i, Scale = scale, Rotation = turn == 1, Name = frames[i].Name };
                    }
                }
            }
            // Index -1 with isFrame false signals no match; Scale and Rotation keep their
            // defaults.
            return new acFramePLinfo { isFrame = false, Index = -1 };
        }

        /// <summary>
        /// 打印框插入点：范围的左下角，旋转匹配时为左上角，经块参照变换到世界坐标
        /// </summary>
        public static Point3d acGetposition(BlockReference br, Extents3d ext, bool rotation)
        {
            // The unrotated case uses the lower-left corner, which is where the block's rectangle
            // starts at (0,0). For a turned match the upper-left corner is used, because a
            // clockwise quarter turn about that corner lays the upright rectangle over the box.
            Point3d pt = rotation ? new Point3d(ext.MinPoint.X, ext.MaxPoint.Y, ext.MinPoint.Z) : ext.MinPoint;
            return pt.TransformBy(br.BlockTransform);
        }

        /// <summary>
        /// 由图框名和比例得到块表中尚未使用的块名
        /// </summary>
        public static string acGetFrameName(Database db, double scale, Frame frame)
        {
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                // Example: frame "A3" at scale 100 gives "TORRERO_A3_100"; if that name is taken,
                // "_1", "_2" and so on are appended until a free name is found. scale.ToString
                // follows the current culture, so 0.5 may appear as "0,5".
                string name = "TORRERO_" + frame.Name + "_" + scale.ToString();
                string newName = name;
                for (int n = 1; bt.Has(newName); n++)
                {
                    newName = name + "_" + n.ToString();
                }
                trans.Commit();
                return newName;
            }
        }

        /// <summary>
        /// 创建打印框块定义：torrero-print图层上从(0,0)到(宽×比例,高×比例)的闭合矩形
        /// </summary>
        public static ObjectId acMakeBlockTableRecord(Database db, string name, Frame frame, double scale, ObjectId layerId)
        {
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForWrite);
                BlockTableRecord btr = new BlockTableRecord();
                btr.Name = name;
                // This marker is what isPrintFrame and acHasFrameBlock read back; the third field
                // (scale) is not parsed anywhere in this class.
                btr.Comments = "DYK-franking;" + frame.Name + ";" + scale.ToString();
                btr.Origin = Point3d.Origin;
                // The record is added to the block table before the polyline is appended, so the
                // polyline becomes part of the database through it.
                ObjectId id = bt.Add(btr);
                trans.AddNewlyCreatedDBObject(btr, true);

                double w = frame.Width * scale;
                double h = frame.Height * scale;
                Polyline pl = new Polyline();
                // Rectangle corners run counter-clockwise from the block origin, so the insertion
                // point of a reference is the frame's lower-left corner. The size is already
                // multiplied by the scale, which is why references are inserted at scale 1.
                pl.AddVertexAt(0, new Point2d(0, 0), 0, 0, 0);
                pl.AddVertexAt(1, new Point2d(w, 0), 0, 0, 0);
                pl.AddVertexAt(2, new Point2d(w, h), 0, 0, 0);
                pl.AddVertexAt(3, new Point2d(0, h), 0, 0, 0);
                pl.Closed = true;
                pl.LayerId = layerId;
                btr.AppendEntity(pl);
                trans.AddNewlyCreatedDBObject(pl, true);
                trans.Commit();
                return id;
            }
        }

        /// <summary>
        /// 在指定空间插入打印框块参照（比例1）
        /// </summary>
        public static ObjectId acInsertFrame(ObjectId spaceId, Transaction trans, Point3d position, string name, double rotation, ObjectId layerId)
        {
            Database db = spaceId.Database;
            // The caller owns trans and must commit it. name must already exist in the block
            // table, e.g. from a committed acMakeBlockTableRecord, or the indexer fails. rotation
            // is in radians.
            BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
            BlockTableRecord space = (BlockTableRecord)trans.GetObject(spaceId, OpenMode.ForWrite);
            BlockReference br = new BlockReference(position, bt[name]);
            br.Rotation = rotation;
            br.LayerId = layerId;
            ObjectId id = space.AppendEntity(br);
            trans.AddNewlyCreatedDBObject(br, true);
            return id;
        }

        /// <summary>
        /// 标题区域（图框单位×比例，经块参照放置）内的文字：当前空间中的和块定义中的，从上到下、从左到右连接
        /// </summary>
        public static string GetTuMingInfo(BlockReference br, Editor ed, double scale, Extents3d box)
        {
            // box is in frame units; multiplying by scale gives the block's scaled coordinates,
            // e.g. (300,0)-(420,50) at scale 100 becomes (30000,0)-(42000,5000), which is then
            // moved to world by the reference. Z is flattened to 0.
            Extents3d area = new Extents3d(
                new Point3d(box.MinPoint.X * scale, box.MinPoint.Y * scale, 0),
                new Point3d(box.MaxPoint.X * scale, box.MaxPoint.Y * scale, 0));
            area.TransformBy(br.BlockTransform);

            List<Tuple<Point3d, string>> texts = new List<Tuple<Point3d, string>>();
            SelectionFilter filter = new SelectionFilter(new[] { new TypedValue((int)DxfCode.Start, "TEXT,MTEXT") });
            PromptSelectionResult psr = ed.SelectAll(filter);
            if (psr.Status == PromptStatus.OK)
            {
                foreach (ObjectId id in psr.Value.GetObjectIds())
                {
                    // Texts found by SelectAll are tested in their own coordinates (identity
                    // transform) against the world-placed area.
                    AddText(texts, id.GetObject(OpenMode.ForRead) as Entity, Matrix3d.Identity, area);
                }
            }
            BlockTableRecord btr = (BlockTableRecord)br.BlockTableRecord.GetObject(OpenMode.ForRead);
            // Texts inside the frame's own definition are moved by the reference's transform;
            // nested block references are skipped, because AddText only takes DBText and MText.
            foreach (ObjectId id in btr)
            {
                AddText(texts, id.GetObject(OpenMode.ForRead) as Entity, br.BlockTransform, area);
            }
            // Y is rounded to 6 decimals so texts on one line tie, then X breaks the tie. Example:
            // "A" at (10,50), "B" at (5,50) and "C" at (0,40) give "BAC". No separator is inserted
            // between texts.
            return string.Concat(texts.OrderByDescending(t => Math.Round(t.Item1.Y, 6)).ThenBy(t => t.Item1.X).Select(t => t.Item2));
        }

        //插入点落在区域内的单行或多行文字
        static void AddText(List<Tuple<Point3d, string>> texts, Entity ent, Matrix3d transform, Extents3d area)
        {
            Point3d pt;
            string s;
            // MText.Text is the text without formatting codes. The point tested is the insertion
            // point, not the text's full extent.
            if (ent is DBText t) { pt = t.Position; s = t.TextString; }
            else if (ent is MText mt) { pt = mt.Location; s = mt.Text; }
            else return;
            pt = pt.TransformBy(transform);
            // Edges count as inside; Z is ignored.
            if (pt.X >= area.MinPoint.X && pt.X <= area.MaxPoint.X && pt.Y >= area.MinPoint.Y && pt.Y <= area.MaxPoint.Y)
            {
                texts.Add(Tuple.Create(pt, s));
            }
        }

        /// <summary>
        /// 图中的自定义图框块定义名称
        /// </summary>
        public static string[] GetCustomFrameNames(Database db)
        {
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                string[] names = bt.Cast<ObjectId>().Select(id => (BlockTableRecord)trans.GetObject(id, OpenMode.ForRead))
                    .Where(btr => (btr.Comments ?? "").Split(';')[0] == "TZK-franking").Select(btr => btr.Name).ToArray();
                trans.Commit();
                return names;
            }
        }

        /// <summary>
        /// 块定义中所有图元的范围
        /// </summary>
        public static Extents3d GetExtents3dInBlockReference(BlockTableRecord btr, Transaction trans)
        {
            Extents3d ext = new Extents3d();
            // first lets the first real extents replace the default Extents3d instead of being
            // merged with it; if nothing has extents, that default is returned.
            bool first = true;
            foreach (ObjectId id in btr)
            {
                Entity ent = trans.GetObject(id, OpenMode.ForRead) as Entity;
                // Non-entity objects are skipped.
                if (ent == null) continue;
                try
                {
                    // GeometricExtents throws for entities without extents, such as an empty text;
                    // those entities are left out of the union.
                    Extents3d e = ent.GeometricExtents;
                    if (first) ext = e; else ext.AddExtents(e);
                    first = false;
                }
                catch (Autodesk.AutoCAD.Runtime.Exception)
                {
                }
            }
            return ext;
        }

        public static bool Extents3dEqual(Extents3d a, Extents3d b)
        {
            const double tol = 0.01;
            // Example: corners 0.005 and 0.008 apart match, but 0.01 apart does not, because the
            // comparison is strict.
            return a.MinPoint.DistanceTo(b.MinPoint) < tol && a.MaxPoint.DistanceTo(b.MaxPoint) < tol;
        }

        /// <summary>
        /// 读取Config.ini，文件不存在时前缀和后缀为空
        /// </summary>
        public static acConfigInfo GetConfigInfo()
        {
            acConfigInfo info = new acConfigInfo();
            // A missing file gives whatever defaults acConfigInfo has.
            if (!File.Exists(FormData.acConfigPath)) return info;
            foreach (string line in File.ReadAllLines(FormData.acConfigPath))
            {
                // Splits at the first '=', so a value may itself contain '='. Keys are compared
                // exactly, with no trimming, so "Frame_Prefix =x" is ignored, and a later
                // duplicate line overwrites an earlier one.
                int i = line.IndexOf('=');
                if (i < 0) continue;
                string key = line.Substring(0, i);
                string value = line.Substring(i + 1);
                if (key == "Frame_Prefix") info.Frame_Prefix = value;
                else if (key == "Frame_Suffix") info.Frame_Suffix = value;
            }
            return info;
        }

        public static void acSaveConfigInfo(acConfigInfo info)
        {
            // Exactly two lines are written, so any other keys in the file are lost. The UTF-8
            // byte-order mark this writes is detected and removed again by ReadAllLines in
            // GetConfigInfo.
            File.WriteAllLines(FormData.acConfigPath, new[] { "Frame_Prefix=" + info.Frame_Prefix, "Frame_Suffix=" + info.Frame_Suffix }, System.Text.Encoding.UTF8);
        }
    }
}
