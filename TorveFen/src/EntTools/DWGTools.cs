/*
 * Helpers that work on the active AutoCAD drawing: they build a move-rotate-scale matrix, dump an
 * entity's properties to a text file, zoom the view to a window or to an entity, and prompt the
 * user to pick a text entity. ZoomObject converts an entity's extents into the current UCS and
 * passes the corners to ZoomWindow, which sets the view from them. The private properties read the
 * active document on every use, while the extension methods use the document passed in.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;

namespace EntTools
{
    public static class DWGTools
    {
        /// <summary>
        /// These three are read on each use, so they follow the document that is active then.
        /// </summary>
        static Document acDoc => Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
        static Database acCurDb => acDoc.Database;
        static Editor acEd => acDoc.Editor;


        /// <summary>
        /// 获取放缩和旋转矩阵
        /// </summary>
        /// <param name="targetPt">目标点</param>
        /// <param name="sourcePt">原点</param>
        /// <param name="acScale">缩放比</param>
        /// <param name="angle">旋转角度</param>
        /// <returns>先位移，再旋转，最后缩放</returns>
        public static Matrix3d acGetMatrix3d(Point3d targetPt, Point3d sourcePt, double acScale, double angle)
        {
            //缩放矩阵
            Matrix3d scaling = Matrix3d.Scaling(acScale, sourcePt);

            //位移矩阵
            Matrix3d displacement = Matrix3d.Displacement(targetPt.GetVectorTo(sourcePt));

            //旋转矩阵
            Matrix3d rotation = Matrix3d.Rotation(angle, Vector3d.ZAxis, sourcePt);
            // Matrices apply right to left: a point is first moved by the vector from targetPt to
            // sourcePt, then rotated about sourcePt in the XY plane, then scaled about sourcePt.
            // With targetPt (10,0,0), sourcePt at the origin, scale 2 and angle 0, the point
            // (12,0,0) moves to (2,0,0) and ends at (4,0,0).
            return scaling * rotation * displacement;
        }
        /// <summary>
        /// 输出属性到记事本txt
        /// </summary>
        public static void acGetEntityShuXing()
        {
            // The transaction is used only to open the picked entity for reading.
            using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
            {
                PromptEntityResult selectResult = acEd.GetEntity("\nGetEntity(string)");
                if (selectResult.Status == PromptStatus.OK)
                {
                    Entity objEnt = acTrans.GetObject(selectResult.ObjectId, OpenMode.ForRead) as Entity;
                    string[] lines = new string[] { };
                    // The same fixed file is overwritten on each run.
                    string sFoldPath = @"C:\temp\对象属性.txt";
                    #region 多段线属性
                    string sMesg = "";
                    //特征检验
                    if (objEnt is Polyline)
                    {
                        sMesg = "对象类型是:" + objEnt.ToString();
                        lines = lines.Append(sMesg).ToArray();
                        // Polylines are listed with the Polyline type's public properties, and
                        // then the method returns; any other entity falls through and is listed
                        // only by the public properties of Entity and its base types.
                        foreach (PropertyInfo propertyInfo in typeof(Polyline).GetProperties())
                        {
                            // 获取属性名和属性值  
                            string propertyName = propertyInfo.Name;
                            var propertyValue = propertyInfo.GetValue(objEnt);

                            // A null property value leaves the text after the colon empty.
                            sMesg = propertyName + ": " + propertyValue?.ToString();
                            lines = lines.Append(sMesg).ToArray();
                        }
                        File.WriteAllLines(sFoldPath, lines, Encoding.UTF8);
                        return;
                    }
                    #endregion

                    #region Entity属性
                    sMesg = "对象类型是:" + objEnt.ToString() + "以Entity的方式遍历属性结果如下：";
                    lines = lines.Append(sMesg).ToArray();
                    foreach (PropertyInfo propertyInfo in typeof(Entity).GetProperties())
                    {
                        // 获取属性名和属性值  
                        string propertyName = propertyInfo.Name;
                        var propertyValue = propertyInfo.GetValue(objEnt);

                        sMesg = propertyName + ": " + propertyValue?.ToString();
                        lines = lines.Append(sMesg).ToArray();
                    }
                    File.WriteAllLines(sFoldPath, lines, Encoding.UTF8);
                    #endregion
                }
                else
                {
                    acEd.WriteMessage("\nGetEntity(string) is null.");
                }
            }
        }
        public static void ZoomWindow(this Document acDoc, Point3d pt1, Point3d pt2)
        {
            Editor acDocEd = acDoc.Editor;
            acDocEd.WriteMessage("\nZoomWindow传入的点是：p1={0};p2={1}。\n", pt1, pt2);
            // The temporary Line is never added to the database; it only orders the two corners
            // into a minimum and a maximum, whatever order they are passed in.
            using (Line l = new Line(pt1, pt2))
            {
                Extents3d ext = new Extents3d(l.GeometricExtents.MinPoint, l.GeometricExtents.MaxPoint);
                // Z is dropped; for pt1 (10,5) and pt2 (0,20) the box runs from (0,5) to (10,20),
                // so the view is centered at (5,12.5) with height 15 and width 10.
                Point2d mInPnt = new Point2d(ext.MinPoint.X, ext.MinPoint.Y);
                Point2d mAxPnt = new Point2d(ext.MaxPoint.X, ext.MaxPoint.Y);

                //获取视图表记录的副本
                ViewTableRecord view = acDocEd.GetCurrentView();

                //视图表记录中心点为mInPnt到mAxPnt矩形中点
                view.CenterPoint = mInPnt + (mAxPnt - mInPnt) / 2.0;

                //设置视图高度
                view.Height = mAxPnt.Y - mInPnt.Y;
                //设置视图宽度                
                view.Width = mAxPnt.X - mInPnt.X;

                //更新当前视图
                acDocEd.SetCurrentView(view);
            }
        }

        public static void ZoomObject(this Document acDoc, ObjectId entId)
        {
            Database acCurDb = acDoc.Database;
            Editor acDocEd = acDoc.Editor;

            //获取事务
            using (Transaction tr = acCurDb.TransactionManager.StartTransaction())
            {

                // Returns without zooming when the id does not open as an Entity.
                Entity ent = tr.GetObject(entId, OpenMode.ForRead) as Entity;
                if (ent == null)
                {
                    return;
                }
                Extents3d ext = ent.GeometricExtents;

                //将包围盒从WCS下的坐标转化到现在的UCS下
                ext.TransformBy(acDocEd.CurrentUserCoordinateSystem.Inverse());

                //创建一个矩形选择框恰好框选住实体
                ZoomWindow(acDoc, ext.MinPoint, ext.MaxPoint);

                // Commit only ends the read-only transaction; the zoom has already been applied
                // through the editor.
                tr.Commit();
            }

        }

        /// <summary>
        /// 输入文本选取
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="tip">选取输入框</param>
        /// <returns></returns>
        public static string GetText(out ObjectId objectId,string tip)
        {
            Document acDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;

            string txt = "";
            // On cancel the caller gets an empty string and ObjectId.Null.
            objectId = ObjectId.Null;
            Database db = acDoc.Database;
            Editor acDocEd = acDoc.Editor;

            // Locking the document allows database access and prompting when this is called
            // outside a command context.
            using (acDoc.LockDocument())
            {
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    PromptEntityResult per;
                    PromptEntityOptions peo = new PromptEntityOptions("\n"+tip);
                    peo.SetRejectMessage("选择的不是CAD字体，请重新选择");
                    // Only DBText and MText, including derived classes, can be picked; the prompt
                    // rejects other entities with the message above.
                    peo.AddAllowedClass(typeof(DBText), true);
                    peo.AddAllowedClass(typeof(MText), true);

                    do
                    {
                        // Repeats until a text entity is picked or the user cancels; any other
                        // non-OK status prompts again.
                        per = acDocEd.GetEntity(peo);
                        if (per.Status == PromptStatus.OK)
                        {
                            Entity tx = trans.GetObject(per.ObjectId, OpenMode.ForRead) as Entity;
                            if (tx is DBText gr)
                            {
                                txt = gr.TextString;
                                objectId = gr.ObjectId;
                                break;
                            }
                            else if (tx is MText mt)
                            {
                                // MText.Text is the text without formatting codes; line breaks are
                                // removed so multi-line text comes back as one line.
                                txt = mt.Text.Replace("\n", "").Replace("\r", "");
                                objectId = mt.ObjectId;
                                break;
                            }
                        }
                    } while (per.Status != PromptStatus.Cancel);
                    if (per.Status == PromptStatus.Cancel)
                        txt = string.Empty;
                    trans.Commit();
                }
            }
            return txt;
        }

    }
}
