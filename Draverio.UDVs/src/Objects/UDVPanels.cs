/*
 * Provides a pasted panel that can snapshot its current children, and a stack panel with
 * orientation and wrap settings. The stack panel calls base first in each override and then
 * handles its two settings. Counter tallies values in the shared file store, Save writes an
 * attribute only when it differs from the most frequent tally, and Load starts from that value
 * before applying any attribute present.
 */
using Draverio.Common.UDVs.Objects;
using Draverio.UDVs.Files;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace Draverio.UDVs.Objects
{
    public class UDVPastedPanel : UDVPanel, IUDVPastedPanel
    {
        public IEnumerable<IUDVObject> HistoriesChildren => historieschildren;
        public void RecordHistory()
        {
            // Replaces the snapshot with a new list copied from children, so later changes to
            // children leave HistoriesChildren as it was until this is called again.
            historieschildren = children.Cast<IUDVObject>().ToList();
        }
        private List<IUDVObject> historieschildren = new List<IUDVObject>();
    }

    public class UDVStackPanel : UDVPanel, IUDVStackPanel
    {
        private Orientation orientation = Orientation.Vertical;
        public Orientation Orientation { get => orientation; set => _SetOrientation(value); }
        private bool iswrapped;
        public bool IsWrapped { get => iswrapped; set => _SetIsWrapped(value); }
        protected void _SetOrientation(Orientation value)
        {
            IvProp0("Orientation");
            orientation = value;
            IvProp1("Orientation");
        }
        protected void _SetIsWrapped(bool value)
        {
            IvProp0("IsWrapped");
            iswrapped = value;
            IvProp1("IsWrapped");
        }
        public override string ToString()
        {
            return "排队布局版";
        }
        public override IUDVObject Create()
        {
            return new UDVStackPanel();
        }
        public override void LoadCommon(IUDVObject _that)
        {
            base.LoadCommon(_that);
            // Only another stack panel carries these settings; other objects get just the base
            // copy.
            if (!(_that is UDVStackPanel))
                return;
            var that = (UDVStackPanel)_that;
            Orientation = that.Orientation;
            IsWrapped = that.IsWrapped;
        }
        public override void Counter(UDVFileStored fs)
        {
            base.Counter(fs);
            fs.PropCountUp<Orientation>("Orientation", Orientation);
            fs.PropCountUp<bool>("IsWrapped", IsWrapped);
        }
        public override void Save(UDVFileStored fs, XElement xe)
        {
            base.Save(fs, xe);
            // Example: if most panels in the file are vertical, a vertical one writes no
            // Orientation attribute and a horizontal one does.
            if (Orientation != fs.PropMostlyOften<Orientation>("Orientation"))
                xe.SetV("Orientation", Orientation.ToString());
            if (IsWrapped != fs.PropMostlyOften<bool>("IsWrapped"))
                xe.SetB("IsWrapped", IsWrapped);
        }
        public override void Load(UDVFileStored fs, XElement xe)
        {
            base.Load(fs, xe);
            Orientation = fs.PropMostlyOften<Orientation>("Orientation");
            IsWrapped = fs.PropMostlyOften<bool>("IsWrapped");
            // Attributes are parsed straight into the fields, bypassing the IvProp0/IvProp1 calls
            // of the setters.
            foreach (var attr in xe.Attributes())
            {
                switch (attr.Name.LocalName)
                {
                    case "Orientation": Enum.TryParse(attr.Value, out orientation);break;
                    case "IsWrapped": bool.TryParse(attr.Value, out iswrapped);break;
                }
            }
        }
    }
}
