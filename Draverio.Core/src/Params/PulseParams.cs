/*
 * Owns the eight pulse axes of a project and passes every copy, save and load on to them in ID
 * order. File saving allocates one axis header per axis and links them from the parameter header
 * by the first address and a count; loading walks them by HeaderSize. The IValSystem path gives
 * each axis its own region 200 wide, so axis 3 starts at 600.
 */
using Draverio.Common.Collection;
using Draverio.Common.Converters.Objects;
using Draverio.Common.Files;
using Draverio.Common.Params;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Params
{
    public class PulseParams : IPulseParams, IQList<IPulseAxis>
    {
        private ProjectParams parent;
        private List<PulseAxis> axis;
        public PulseParams(ProjectParams _parent)
        {
            parent = _parent;
            axis = new List<PulseAxis>();
            for (int i = 0; i < 8; i++)
            {
                PulseAxis _axis = new PulseAxis(this, i);
                axis.Add(_axis);
            }
        }

        public ProjectParams Parent
        {
            get
            {
                return parent;
            }
        }
        IProjectParams IPulseParams.Parent
        {
            get
            {
                return parent;
            }
        }
        public IList<PulseAxis> Axis
        {
            get
            {
                return axis;
            }
        }
        public int Count
        {
            get
            {
                return axis.Count();
            }
        }
        public IPulseAxis this[int id]
        {
            get
            {
                if (id < 0 || id >= Count)
                {
                    return null;
                }
                return axis[id];
            }
        }

        public void Load(IPulseParams that)
        {
            IQList<IPulseAxis> thatlist = that;
            for (int i = 0; i < Count; i++)
            {
                if (i < thatlist.Count)
                {
                    axis[i].Load(thatlist[i]);
                }
            }
        }
        public void Save(PulseParamsHeader hd)
        {
            LocatedFileHeader[] axisheaders = this.axis
                .Select(axis => FileFormat.AllocHeader(FileHeaderTypes.PulseAxis, (4 + axis.Args.Count() * 2) * 4) )
                .ToArray();
            hd.dwItemsCount = axisheaders.Length;
            // As in PulseAxis.Save, only the first header's address is recorded; Load reaches the
            // rest by adding each HeaderSize, so the headers are expected to be contiguous.
            hd.lpItems = axisheaders[0].LPHeader;
            for (int i = 0; i < Count; i++)
            {
                PulseAxisHeader axishd = (PulseAxisHeader)axisheaders[i].Header;
                this.axis[i].Save(axishd);
            }
        }
        public void Load(PulseParamsHeader hd)
        {
            int lpitem = hd.lpItems;
            // Stored axes beyond the eight held here are not read, and if fewer are stored, the
            // remaining axes keep their current values.
            for (int i = 0; i < hd.dwItemsCount; i++)
            {
                if (i >= Count)
                {
                    break;
                }
                PulseAxisHeader axishd = (PulseAxisHeader)FileFormat.GetHeader(lpitem, FileHeaderTypes.PulseAxis);
                axis[i].Load(axishd);
                lpitem += axishd.HeaderSize;
            }
        }
        public void Save(IValSystem vs)
        {
            foreach (PulseAxis _axis in axis)
            {
                // The 200-wide region holds the axis arguments plus four suits at 100 + 20 × suit
                // ID, the last suit starting at 160.
                _axis.Save(vs, _axis.ID * 200);
            }
        }
        public void Load(IValSystem vs)
        {
            foreach (PulseAxis _axis in axis)
            {
                _axis.Load(vs, _axis.ID * 200);
            }
        }
    }
}
