using System;

using System.Xml.Serialization;
using System.Xml.Schema;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.EditorInput;

using Autodesk.AutoCAD.Windows;

using Autodesk.AutoCAD.ApplicationServices;
namespace ClassLibrary1
{
    /// <summary>
    /// Print data for one layout: title-block fields, layout name, state and file name, and the
    /// layout's 2D extents.
    /// </summary>
    public class PrintInfo
    {
        string tuming;  //图纸名
        string tuhao;  //图号
        string zixuanxiang1;  //自选项1
        string zixuanxiang2;  //自选项2

        string name;   //布局名
        string dayinzhuangtai; //布局状态
        string file_name;   //布局文件名

        string mediaName;

        Extents2d extent2d;  //边界
        Extents3d extent3d;  //边界
        ObjectId objectID;   //自定义图框块参照
        public string Name
        {
            get => name;
            set => name = value;
        }

        public string FName
        {
            get => file_name;
            set => file_name = value;
        }

        public string DaYinZhuangTai
        {
            get => dayinzhuangtai;
            set => dayinzhuangtai = value;
        }

        public string TuMing
        {
            get => tuming;
            set => tuming = value;
        }

        public string DrawingNumber
        {
            get => tuhao;
            set => tuhao = value;
        }

        public string ZiXiang1
        {
            get => zixuanxiang1;
            set => zixuanxiang1 = value;
        }

        public string ZiXiang2
        {
            get => zixuanxiang2;
            set => zixuanxiang2 = value;
        }

        public Extents2d Extent2d
        {
            get => extent2d;
            set => extent2d = value;
        }

        /// <summary>
        /// Setting the 3D extents also sets Extent2d, so MediaName follows the sheet.
        /// </summary>
        public Extents3d Extent3d
        {
            get => extent3d;
            set
            {
                extent3d = value;
                extent2d = new Extents2d(value.MinPoint.X, value.MinPoint.Y, value.MaxPoint.X, value.MaxPoint.Y);
            }
        }

        public ObjectId ObjectID
        {
            get => objectID;
            set => objectID = value;
        }

        /// <summary>
        /// Rebuilt on every read from Extent2d and Name. It is portrait only when width &lt;
        /// height, so a square layout gets HORI. For example, width 297, height 420 and Name "A3"
        /// give "TORRERO_VERT_A3".
        /// </summary>
        public string MediaName
        {
            get
            {
                var width = Math.Abs(Extent2d.MaxPoint.X - Extent2d.MinPoint.X);  //布局宽度
                var height = Math.Abs(Extent2d.MaxPoint.Y - Extent2d.MinPoint.Y);  //布局高度

                mediaName = (width < height) ? "TORRERO_VERT_" + Name : "TORRERO_HORI_" + Name;
                return mediaName;
            }
        }
        public PrintInfo()
        { }
    }

}
