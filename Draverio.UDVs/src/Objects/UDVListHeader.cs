/*
 * A list header with one enum setting, E, plus copying, removal and persistence. Saving is
 * two-pass: Counter tallies each header's E under "UDVListHeader.E" in the shared store, and Save
 * writes an "E" attribute only when the value differs from the store's most frequent one. Load
 * starts from that value and overrides it with a parsed "E" attribute.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    public class UDVListHeader : UDVContentControl, IUDVListHeader
    {
        private Enum_UDVListHeader e;
        /// <inheritdoc />
        public Enum_UDVListHeader E
        {
            get { return e; }
            set { _SetE(value); }
        }
        protected void _SetE(Enum_UDVListHeader value)
        {
            // Brackets the assignment so listeners are told both before and after the change.
            IvProp0("E");
            e = value;
            IvProp1("E");
        }

        public override void ParentRemoveThis()
        {
            base.ParentRemoveThis();
            if (Parent is UDVList)
            {
                ((UDVList)Parent).Header_Remove(this);
            }
        }

        public override IUDVObject Create()
        {
            return new UDVListHeader();
        }
        public override void Load(IUDVObject _that)
        {
            base.Load(_that);
            if (!(_that is UDVListHeader)) { return; }
            UDVListHeader that = (UDVListHeader)_that;
            E = that.E;
        }


        public override void Counter(UDVFileStored fs)
        {
            base.Counter(fs);
            fs.PropCountUp("UDVListHeader.E", E);
        }
        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            if (E != fs.PropMostlyOften<Enum_UDVListHeader>("UDVListHeader.E")) { xe.SetV("E", E.ToString()); }
        }
        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            E = fs.PropMostlyOften<Enum_UDVListHeader>("UDVListHeader.E");
            foreach (XAttribute attr in xe.Attributes())
            {
                // Writes the field directly, so no E notifications fire for the attribute value.
                if (attr.Name.LocalName == "E") { Enum.TryParse<Enum_UDVListHeader>(attr.Value, out e); }
            }
        }
    }
}
