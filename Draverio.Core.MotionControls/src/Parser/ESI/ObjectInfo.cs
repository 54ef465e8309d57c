/*
 * Holds the limit, default and sub-item data read from one XML element of an object description.
 * Load walks the element's direct children once and matches them by local name. It parses MinData,
 * MaxData and DefaultData with HexData.Parse, and MinValue, MaxValue and DefaultValue with
 * HexDecValue.Parse. Each SubItem child becomes a sub-item through ObjectInfoSubItem.Load, and
 * children with any other name are skipped. The getters only return the stored fields, and Clone
 * builds a new instance that carries the same values and its own sub-item list.
 */
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    /// <summary>
    /// Object Info クラスの定義を提供します。
    /// </summary>
    public class ObjectInfo : IObjectInfo, ICloneable, IDisposable
    {
        /// <summary>
        /// Each of the six limit fields stays null when its child element is absent, so callers
        /// must expect null for any of them.
        /// </summary>
        private HexData? mindata;
        private HexData? maxdata;
        private HexData? defaultdata;
        private HexDecValue? minvalue;
        private HexDecValue? maxvalue;
        private HexDecValue? defaultvalue;
        /// <summary>
        /// Created in the constructor and not replaced afterwards, so SubItems keeps returning the
        /// same list that Load and Clone fill.
        /// </summary>
        private List<IObjectInfoSubItem> subitems;

        /// <summary>
        /// Object Info クラスのインスタンスを初期化します。
        /// </summary>
        public ObjectInfo() : base()
        {
            subitems = new List<IObjectInfoSubItem>();
        }

        public void Dispose()
        {
            // Only empties the sub-item list; the sub-items themselves are not disposed, and the
            // instance can still be read afterwards with no sub-items.
            subitems.Clear();
        }

        /// <summary>
        /// 最小値を取得します。
        /// </summary>
        public HexData? MinData
        {
            get { return mindata; }
        }
        
        /// <summary>
        /// 最大値を取得します。
        /// </summary>
        public HexData? MaxData
        {
            get { return maxdata; }
        }

        /// <summary>
        /// デフォルト値を取得します。
        /// </summary>
        public HexData? DefaultData
        {
            get { return defaultdata; }
        }


        /// <summary>
        /// 最小値を取得します。
        /// </summary>
        public HexDecValue? MinValue
        {
            get { return minvalue; }
        }

        /// <summary>
        /// 最大値を取得します。
        /// </summary>
        public HexDecValue? MaxValue
        {
            get { return maxvalue; }
        }

        /// <summary>
        /// デフォルト値を取得します。
        /// </summary>
        public HexDecValue? DefaultValue
        {
            get { return defaultvalue; }
        }
        
        /// <summary>
        /// サブアイテムのリストを取得します。
        /// </summary>
        public IList<IObjectInfoSubItem> SubItems
        {
            // Returns the live list, not a copy, so adding or removing through it changes this
            // object.
            get { return subitems; }
        }




        /// <summary>
        /// xmlからObject Infoを読み込みます。
        /// </summary>
        /// <param name="xe"></param>
        /// <returns></returns>
        public static ObjectInfo Load(XElement xe)
        {
            var v = new ObjectInfo();

            // Only direct children are visited, and a repeated child such as two MaxData elements
            // leaves the last one's value in the field.
            foreach (var e in xe.Elements())
            {
                switch (e.Name.LocalName)
                {
                    case "MinData":
                        v.mindata = HexData.Parse(e.Value);
                        break;
                    case "MaxData":
                        v.maxdata = HexData.Parse(e.Value);
                        break;
                    case "DefaultData":
                        v.defaultdata = HexData.Parse(e.Value);
                        break;

                    case "MinValue":
                        v.minvalue = HexDecValue.Parse(e.Value);
                        break;
                    case "MaxValue":
                        v.maxvalue = HexDecValue.Parse(e.Value);
                        break;
                    case "DefaultValue":
                        v.defaultvalue = HexDecValue.Parse(e.Value);
                        break;

                    // SubItem is the only child that accumulates: each occurrence appends one
                    // entry, in document order.
                    case "SubItem":
                        v.subitems.Add(ObjectInfoSubItem.Load(e));
                        break;
                }
            }
            return v;
        }

        public ObjectInfo Clone()
        {
            var v = new ObjectInfo()
            {
                mindata = this.mindata,
                maxdata = this.maxdata,
                defaultdata = this.defaultdata,
                minvalue = this.minvalue,
                maxvalue = this.maxvalue,
                defaultvalue = this.defaultvalue
            };
            // The new list holds the same sub-item objects, so edits to a sub-item show in both
            // copies, while adding or removing items in one list leaves the other unchanged.
            v.subitems.AddRange(subitems);
            return v;
        }
        /// <summary>
        /// Explicit interface member, so callers of the public Clone get an ObjectInfo while
        /// ICloneable callers still get an object.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }
    }
}
