/*
 * Reads one sub-item of an object's info: its name and a nested info object loaded by
 * ObjectInfo.Load. Clone copies the name and clones the nested info, and Dispose disposes that
 * info and drops it.
 */
using Draverio.Common.MotionControls.Parser.ESI;
using System;
using System.Xml.Linq;

namespace Draverio.Core.MotionControls.Parser.ESI
{
    /// <summary>
    /// オブジェクト情報のサブ項目（ESIのInfo/SubItem要素）：名前とその情報。
    /// </summary>
    public class ObjectInfoSubItem : IObjectInfoSubItem, IDisposable, ICloneable
    {
        private string name;
        /// <summary>
        /// Stays null when the element has no Info child, and after Dispose.
        /// </summary>
        private IObjectInfo info;

        public void Dispose()
        {
            (this.info as IDisposable)?.Dispose();
            // Cleared so the disposed info is not handed out through Info afterwards.
            this.info = null;
        }

        public string Name { get { return this.name; } }

        public IObjectInfo Info { get { return this.info; } }

        public static ObjectInfoSubItem Load(XElement xe)
        {
            var v = new ObjectInfoSubItem();
            foreach (var e in xe.Elements())
            {
                switch (e.Name.LocalName)
                {
                    case "Name":
                        v.name = e.Value;
                        break;
                    case "Info":
                        // A second Info child replaces the first without disposing it.
                        v.info = ObjectInfo.Load(e);
                        break;
                }
            }
            return v;
        }

        public ObjectInfoSubItem Clone()
        {
            // If the info is not ICloneable, or its clone is not an IObjectInfo, the copy gets a
            // null Info instead of sharing this one.
            return new ObjectInfoSubItem() { name = this.name, info = (this.info as ICloneable)?.Clone() as IObjectInfo };
        }
        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
