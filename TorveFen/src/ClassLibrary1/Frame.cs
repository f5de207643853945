/*
 * Holds the data of a frame: a name, an ID, a width and height, and up to four rectangular boxes
 * stored as AutoCAD extents. The Frames property reads every frame from a text file on first use
 * and caches the list on this instance. Each line of that file is one frame, written as
 * semicolon-separated key:value pairs. SaveFrames writes the cached list back to the same file in
 * the same format, so a caller reads Frames, edits the returned objects, then calls SaveFrames.
 * The file path comes from PathInfo when the instance is created.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ClassLibrary1
{
    public class Frame
    {
        /// <summary>
        /// Resolved once per instance, including each Frame built while parsing; both reading and
        /// saving use it.
        /// </summary>
        private string path = PathInfo.GetFramePath();
        /// <summary>
        /// A default Extents3d marks a box as unset: SaveFrames leaves such boxes out, and
        /// ReadFrames leaves a box at this default when its line has no key for it.
        /// </summary>
        private Extents3d tumingbox = new Extents3d();
        private Extents3d tuhaobox = new Extents3d();
        private Extents3d zixiang1box = new Extents3d();
        private Extents3d zixiang2box = new Extents3d();
        /// <summary>
        /// Cached result of ReadFrames; stays null until Frames is first read.
        /// </summary>
        private List<Frame> list;
        private int count;
        private int id;
        private string name;
        private double width;
        private double height;

        /// <summary>
        /// Double-checked locking makes concurrent first reads load the file only once; after that
        /// the same list object is returned, so edits to its items are what SaveFrames writes.
        /// </summary>
        public List<Frame> Frames
        {
            get
            {
                if (list == null)
                {
                    lock (typeof(Frame))
                    {
                        if (list == null)
                        {
                            list = ReadFrames(path);
                        }
                    }
                }
                return list;
            }
        }


        public string Name { get => name; set => name = value; }
        public int Count { get => count; set => count = value; }
        public Extents3d TuMingBox { get => tumingbox; set => tumingbox = value; }
        public Extents3d TuHaoBox { get => tuhaobox; set => tuhaobox = value; }
        public Extents3d ZiXiang1Box { get => zixiang1box; set => zixiang1box = value; }
        public Extents3d ZiXiang2Box { get => zixiang2box; set => zixiang2box = value; }
        public int ID { get => id; set => id = value; }
        public double Width { get => width; set => width = value; }
        public double Height { get => height; set => height = value; }

        public void SaveFrames()
        {
            // Reads the list field directly, so Frames must have been read before this call.
            int n = list.Count;
            string[] lines = new string[n];
            for (int l = 0; l < n; l++)
            {
                string sMesg = "Name:" + Frames[l].Name + ";";
                sMesg += "ID:" + Frames[l].ID.ToString() + ";";
                sMesg += "Width:" + Frames[l].Width.ToString() + ";";
                sMesg += "Height:" + Frames[l].Height.ToString() + ";";
                if (Frames[l].TuMingBox != new Extents3d()) { sMesg += "TuMingBox:" + Frames[l].TuMingBox.ToString() + ";"; }
                if (Frames[l].TuHaoBox != new Extents3d()) { sMesg += "TuHaoBox:" + Frames[l].TuHaoBox.ToString() + ";"; }
                if (Frames[l].ZiXiang1Box != new Extents3d()) { sMesg += "ZiXiang1Box:" + Frames[l].ZiXiang1Box.ToString() + ";"; }
                if (Frames[l].ZiXiang2Box != new Extents3d()) { sMesg += "ZiXiang2Box:" + Frames[l].ZiXiang2Box.ToString() + ";"; }
                lines[l] = sMesg;
            }
            File.WriteAllLines(path, lines, Encoding.UTF8);
        }
        private List<Frame> ReadFrames(string path)
        {
            List<Frame> list = new List<Frame>();
            string[] lines = File.ReadAllLines(path);
            for (int l = 0; l < lines.Length; l++)
            {
                // Every line yields a Frame, even a blank one; keys not listed below are ignored
                // and missing keys keep their defaults.
                Frame frame = new Frame();
                //按分号拆分属性
                string[] propertyLines = lines[l].Split(';');

                foreach (var propertyLine in propertyLines)
                {
                    // The trailing semicolon leaves an empty segment whose key is empty and falls
                    // to default; a value is only the text up to the next colon.
                    var pair = propertyLine.Split(':');
                    string[] value;
                    Point3d pt1, pt2;
                    switch (pair[0])
                    {
                        case "Height":
                            frame.Height = Convert.ToDouble(pair[1]);
                            break;
                        case "Width":
                            frame.Width = Convert.ToDouble(pair[1]);
                            break;
                        case "Name":
                            frame.Name = pair[1];
                            break;
                        case "ID":
                            frame.ID = Convert.ToInt32(pair[1]);
                            break;
                        case "TuMingBox":
                            // Box text is expected to hold six numbers once the parentheses are
                            // removed: ((0,0,0),(10,5,0)) becomes 0,0,0,10,5,0, which gives the
                            // points (0,0,0) and (10,5,0).
                            value = pair[1].Replace("(", "").Replace(")", "").Split(',');
                            pt1 = new Point3d(Convert.ToDouble(value[0]), Convert.ToDouble(value[1]), Convert.ToDouble(value[2]));
                            pt2 = new Point3d(Convert.ToDouble(value[3]), Convert.ToDouble(value[4]), Convert.ToDouble(value[5]));
                            frame.TuMingBox = new Extents3d(pt1, pt2);
                            break;
                        case "TuHaoBox":
                            value = pair[1].Replace("(", "").Replace(")", "").Split(',');
                            pt1 = new Point3d(Convert.ToDouble(value[0]), Convert.ToDouble(value[1]), Convert.ToDouble(value[2]));
                            pt2 = new Point3d(Convert.ToDouble(value[3]), Convert.ToDouble(value[4]), Convert.ToDouble(value[5]));
                            frame.TuHaoBox = new Extents3d(pt1, pt2);
                            break;
                        case "ZiXiang1Box":
                            value = pair[1].Replace("(", "").Replace(")", "").Split(',');
                            pt1 = new Point3d(Convert.ToDouble(value[0]), Convert.ToDouble(value[1]), Convert.ToDouble(value[2]));
                            pt2 = new Point3d(Convert.ToDouble(value[3]), Convert.ToDouble(value[4]), Convert.ToDouble(value[5]));
                            frame.ZiXiang1Box = new Extents3d(pt1, pt2);
                            break;
                        case "ZiXiang2Box":
                            value = pair[1].Replace("(", "").Replace(")", "").Split(',');
                            pt1 = new Point3d(Convert.ToDouble(value[0]), Convert.ToDouble(value[1]), Convert.ToDouble(value[2]));
                            pt2 = new Point3d(Convert.ToDouble(value[3]), Convert.ToDouble(value[4]), Convert.ToDouble(value[5]));
                            frame.ZiXiang2Box = new Extents3d(pt1, pt2);
                            break;
                        default:
                            break;
                    }
                }
                list.Add(frame);
            }
            return list;
        }


    }
}
