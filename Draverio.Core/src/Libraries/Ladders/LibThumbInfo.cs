/*
 * Holds one thumb-info record of a library ladder program: a kind E, a data offset, a target name,
 * a base type and a block number, with PropertyChanged raised by each setter. LibLad keeps two
 * lists of these records and stores each one in its own LibraryLadderThumbInfoHeader through Save
 * and Load. Clone copies a record field by field.
 */
using Draverio.Common.Files;
using Draverio.Common.Libraries.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Values;
using System;
using System.Text;

namespace Draverio.Core.Libraries.Ladders
{
    public class LibThumbInfo : ILibThumbInfo, System.ComponentModel.INotifyPropertyChanged
    {
        private Enum_LibThumbInfo e;
        private int dataoffset;
        private string targetname;
        private IValBaseType bas;
        private int block;

        public Enum_LibThumbInfo E { get => e; set => _SetE(value); }
        public int DataOffset { get => dataoffset; set => _SetDataOffset(value); }
        public string TargetName { get => targetname; set => _SetTargetName(value); }
        public IValBaseType Bas { get => bas; set => _SetBas(value); }
        public int Block { get => block; set => _SetBlock(value); }

        protected void _SetE(Enum_LibThumbInfo value) { e = value; IvProp("E"); }
        protected void _SetDataOffset(int value) { dataoffset = value; IvProp("DataOffset"); }
        protected void _SetTargetName(string value) { targetname = value; IvProp("TargetName"); }
        protected void _SetBas(IValBaseType value) { bas = value; IvProp("Bas"); }
        protected void _SetBlock(int value) { block = value; IvProp("Block"); }

        /// <summary>
        /// Fields are copied directly, so building the copy raises no events, and the copy shares
        /// the same Bas object instead of duplicating it.
        /// </summary>
        public LibThumbInfo Clone()
        {
            return new LibThumbInfo()
            {
                e = e,
                dataoffset = dataoffset,
                targetname = targetname,
                bas = bas,
                block = block
            };
        }
        ILibThumbInfo ILibThumbInfo.Clone() { return Clone(); }

#pragma warning disable IDE1006
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void IvProp(String propname) { PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propname)); }
#pragma warning restore IDE1006

        public void Save(LibraryLadderThumbInfoHeader hd)
        {
            hd.bEnum = (byte)e;
            // A missing base type is written as 0. E and Block keep only their low 8 bits, while
            // DataOffset is stored as a full int.
            hd.bBase = (byte?)Bas?.E ?? 0;
            hd.bBlock = (byte)block;
            hd.dwDataOffset = dataoffset;
            FileFormat.AllocHeaderString(hd, 0, targetname);
        }
        public void Load(LibraryLadderThumbInfoHeader hd)
        {
            E = (Enum_LibThumbInfo)hd.bEnum;
            // Bas is looked up again from the stored byte through ValBaseType.Get rather than
            // being restored as the object that was saved.
            Bas = ValBaseType.Get((Enum_IValBaseType)hd.bBase);
            Block = hd.bBlock;
            DataOffset = hd.dwDataOffset;
            TargetName = FileFormat.GetString(hd.spTargetName);
        }

    }
}
