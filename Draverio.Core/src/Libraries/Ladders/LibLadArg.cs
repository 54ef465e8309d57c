/*
 * Describes one argument of a library ladder program: a numeric ID, a name, a data type and an
 * access kind, with PropertyChanged raised after each change. Save and Load map it to a
 * LibraryLadderArgumentHeader, which holds the ID, data type and access as single bytes and the
 * name as a string.
 */
using Draverio.Common.Files;
using Draverio.Common.Libraries;
using Draverio.Common.Libraries.Ladders;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Values;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.Libraries.Ladders
{
    public class LibLadArg : ILibLadArg, System.ComponentModel.INotifyPropertyChanged
    {
        private LibLad parent;
        private int id;
        private string name;
        private IValDataType dat;
        private ILadArgAccess acc;

        public LibLadArg(LibLad _parent)
        {
            Parent = _parent;
            ID = -1;
            Name = "New";
            Dat = ValDataType.Bool;
            Acc = LadArgAccess.IN;
        }

        public LibLad Parent { get => parent; set => _SetParent(value); }
        ILibLad ILibLadArg.Parent { get => this.Parent; set => Parent = value as LibLad; }
        public int ID { get => id; set => _SetID(value); }
        public string Name { get => name; set => _SetName(value); }
        public IValDataType Dat { get => dat; set => _SetDat(value); }
        public ILadArgAccess Acc { get => acc; set => _SetAcc(value); }

        /// <summary>
        /// Unlike LibLad, these setters raise only PropertyChanged, and only after the field is
        /// stored.
        /// </summary>
        protected void _SetParent(LibLad value) { parent = value; IvProp("Parent"); }
        protected void _SetID(int value) { id = value; IvProp("ID"); }
        protected void _SetName(string value) { name = value; IvProp("Name"); }
        protected void _SetDat(IValDataType value) { dat = value; IvProp("Dat"); }
        protected void _SetAcc(ILadArgAccess value) { acc = value; IvProp("Acc"); }

#pragma warning disable IDE1006
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(String propname) { PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propname)); }
#pragma warning restore IDE1006

        public void Save(LibraryLadderArgumentHeader hd)
        {
            // The byte cast keeps only the low 8 bits in the default unchecked context. The
            // initial ID of -1 is written as 255 and loads back as 255, and IDs above 255 wrap
            // around.
            hd.bId = (byte)ID;
            // Dat and Acc must both be set before saving, since both are dereferenced here.
            hd.bDataType = (byte)dat.E;
            hd.bAccess = (byte)acc.E;
            FileFormat.AllocHeaderString(hd, 0, name);
        }
        public void Load(LibraryLadderArgumentHeader hd)
        {
            ID = hd.bId;
            Dat = ValDataType.Get((Enum_IValDataType)hd.bDataType);
            // Access is matched by its enum value against LadArgAccess.List, and a byte with no
            // match leaves Acc null.
            Acc = LadArgAccess.List.FirstOrDefault(_acc => (int)_acc.E == hd.bAccess);
            Name = FileFormat.GetString(hd.spName);
        }
    }
}
