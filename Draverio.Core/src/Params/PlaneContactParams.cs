/*
 * Owns the project's five plane contact items, with ids 0 to 4, and passes each save and load call
 * on to every item. Copying from another IPlaneContactParams pairs items by position. File headers
 * are allocated one per item and walked in sequence on load. In the value-system form each item
 * gets its own block at offset ID times 50.
 */
using Draverio.Common.Collection;
using Draverio.Common.Converters.Objects;
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Draverio.Core.Params
{
    public class PlaneContactParams : IPlaneContactParams, IQList<IPlaneContactItem>
    {
        // Fields
        private ProjectParams parent;
        private System.Collections.Generic.List<PlaneContactItem> items;

        // Operation
        public PlaneContactParams(ProjectParams _parent)
        {
            this.parent = _parent;
            this.items = new List<PlaneContactItem>();
            for (int i = 0; i < 5; i++)
            {
                this.items.Add(new PlaneContactItem(this, i));
            }
        }

        // Properties
        public ProjectParams Parent => this.parent;
        IProjectParams IPlaneContactParams.Parent => this.Parent;
        public System.Collections.Generic.IList<PlaneContactItem> Items => this.items;
        public int Count => this.items.Count();
        public IPlaneContactItem this[int id]
        {
            get
            {
                // Out-of-range ids return null instead of throwing.
                if (id < 0 || id >= this.Count)
                    return null;
                return this.items[id];
            }
        }

        // Save / Load
        public void Load(IPlaneContactParams that)
        {
            for(int i=0;i<this.Count;i++)
            {
                // Only positions present on both sides are copied; extra items on either side are
                // left alone.
                if (i < that.Count)
                    this.items[i].Load(that[i]);
            }
        }
        public void Save(PlaneContactParamsHeader hd)
        {
            LocatedFileHeader[] lfhs = this.items
                .Select(item => FileFormat.AllocHeader(FileHeaderTypes.PlaneContact))
                .ToArray();
            hd.dwItemsCount = lfhs.Length;
            // The params header records only the item count and the first item's location. Load
            // steps from there by each item's HeaderSize, so it expects the item headers to lie
            // one after another.
            hd.lpItems = lfhs[0].LPHeader;
            for (int i = 0; i < this.Count; i++)
            {
                PlaneContactHeader plchd = (PlaneContactHeader)lfhs[i].Header;
                this.items[i].Save(plchd);
            }
        }
        public void Load(PlaneContactParamsHeader hd)
        {
            int ihd = hd.lpItems;
            for(int i=0;i<hd.dwItemsCount;i++)
            {
                // Stops at this object's item count when the file holds more items. When the file
                // holds fewer, the remaining items keep their current values.
                if(i>=this.Count)
                {
                    break;
                }
                PlaneContactHeader plchd = (PlaneContactHeader)FileFormat.GetHeader(ihd, FileHeaderTypes.PlaneContact);                
                this.items[i].Load(plchd);
                ihd += plchd.HeaderSize;
            }
        }
        public void Save(IValSystem vs)
        {
            foreach(PlaneContactItem item in this.items)
            {
                // The offset is ID times 50, so item 4 uses offset 200 and the five blocks do not
                // overlap as long as each item's writes stay within 50.
                item.Save(vs, item.ID * 50);
            }
        }
        public void Load(IValSystem vs)
        {
            foreach(PlaneContactItem item in this.items)
            {
                item.Load(vs, item.ID * 50);
            }
        }
    }
}
