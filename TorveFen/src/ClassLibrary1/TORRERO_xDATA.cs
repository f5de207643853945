/*
 * Defines a small record for extended-data items and a list of TypedValue entries that converts
 * implicitly to and from SelectionFilter, ResultBuffer and TypedValue arrays. Callers fill the
 * list with Add overloads that take a group code and value, a DxfCode, or an entity type. They
 * then pass the list wherever the AutoCAD API expects one of those types.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Windows;
using Autodesk.AutoCAD.Runtime;

using Acap = Autodesk.AutoCAD.ApplicationServices.Application;
using System.Windows.Forms;

using System.Runtime.CompilerServices;

using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.EditorInput;

namespace ClassLibrary1
{
    public class TORRERO_xDATA
    {

        public TORRERO_xDATA()
        {
        }

        /// <summary>
        /// Builds an ordered entry; ObjectId and Content stay at their defaults.
        /// </summary>
        public TORRERO_xDATA(string belong, int order, string name)
        {
            Belong = belong;
            Order = order;
            Name = name;
        }

        /// <summary>
        /// Ties a named content string to a drawing object; Belong stays null and Order stays zero.
        /// </summary>
        public TORRERO_xDATA(ObjectId id, string name, string content)
        {
            this.ObjectId = id;
            this.Name = name;
            this.Content = content;
        }

        public ObjectId ObjectId { get; set; }
        public string Content { get; set; }
        public string Belong { get; set; }
        public string Name { get; set; }
        public int Order { get; set; }
        public override string ToString()
        {
            // Writes only the ordered form, so Belong "A", Order 3 and Name "B" give "A;3;B";
            // ObjectId and Content are left out.
            return string.Format("{0};{1};{2}", Belong, Order, Name);
        }

    }

    public class TypedValueList : List<TypedValue>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="args">要组成该集的所有参数</param>
        public TypedValueList(params TypedValue[] args)
        {
            AddRange(args);
        }

        #region 重载 Add 方法

        /// <summary>
        /// 添加方法1
        /// </summary>
        /// <param name="typecode">类型码</param>
        /// <param name="value">类型码所对应的值</param>
        public void Add(int typecode, object value)
        {
            Add(new TypedValue(typecode, value));
        }

        /// <summary>
        /// 添加方法2
        /// </summary>
        /// <param name="typecode">类型</param>
        public void Add(int typecode)
        {
            Add(new TypedValue(typecode));
        }

        /// <summary>
        /// 添加方法3
        /// </summary>
        public void Add(DxfCode typecode, object value)
        {
            Add(new TypedValue((int)typecode, value));
        }

        /// <summary>
        /// 添加方法4
        /// </summary>
        public void Add(DxfCode typecode)
        {
            Add(new TypedValue((int)typecode));
        }

        /// <summary>
        /// 添加方法5
        /// </summary>
        /// <param name="entityType">图元类型：必须继承Entity类型</param>
        public void Add(Type entityType)
        {
            // Group code 0 holds the entity type name, so typeof(Line) adds (0, "LINE"), which a
            // selection filter matches against each entity's type.
            Add(new TypedValue(0, RXObject.GetClass(entityType).DxfName));
        }

        #endregion

        #region 隐式转换运算符重载
        /// <summary>
        /// 隐式转换为选择过滤器
        /// </summary>
        public static implicit operator SelectionFilter(TypedValueList src)
        {
            // Every conversion maps null to null instead of wrapping an empty collection.
            if (src == null)
            {
                return null;
            }

            // src reaches the SelectionFilter constructor through the TypedValue[] conversion
            // below, which copies the list with ToArray.
            return new SelectionFilter(src);
        }

        /// <summary>
        /// 隐式转换为结果缓冲区
        /// </summary>
        public static implicit operator ResultBuffer(TypedValueList src)
        {
            if (src == null)
            {
                return null;
            }

            // Takes the same path as above: the list becomes an array first, then the buffer is
            // built from that array.
            return new ResultBuffer(src);
        }

        /// <summary>
        /// 隐式转换为隐式转换为TypedValue数组
        /// </summary>
        public static implicit operator TypedValue[](TypedValueList src)
        {
            if (src == null)
            {
                return null;
            }

            return src.ToArray();
        }

        /// <summary>
        /// 隐式转换为隐式转换为本工具类型
        /// </summary>
        public static implicit operator TypedValueList(TypedValue[] src)
        {
            if (src == null)
            {
                return null;
            }

            return new TypedValueList(src);
        }

        /// <summary>
        /// 隐式转换为本工具类型
        /// </summary>
        public static implicit operator TypedValueList(SelectionFilter src)
        {
            if (src == null)
            {
                return null;
            }

            // GetFilter returns the filter's entries, which are copied into a new list.
            return new TypedValueList(src.GetFilter());
        }

        /// <summary>
        /// 隐式转换为本工具类型
        /// </summary>
        public static implicit operator TypedValueList(ResultBuffer src)
        {
            if (src == null)
            {
                return null;
            }

            // AsArray gives the buffer's values as an array, which is copied into a new list, so
            // later changes to the list do not affect the buffer.
            return new TypedValueList(src.AsArray());
        }
        #endregion
    }

}
