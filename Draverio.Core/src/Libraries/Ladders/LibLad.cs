/*
 * Represents one ladder program stored in a library: name, path, comment, a main-program flag,
 * init and data entry names, addresses and occupied values, an ordered argument list and two lists
 * of thumb-info records. Every scalar property setter raises PropertyChanging before storing the
 * value and PropertyChanged after it, so listeners also see the changes made by Load and Dispose.
 * Save writes the program into a LibraryLadderHeader plus one child header per thumb info and per
 * argument, and Load reads them back in the same three groups. GetArg and GetLadType expose the
 * program to ladder code that calls it.
 */
using Draverio.Common;
using Draverio.Common.Files;
using Draverio.Common.Libraries;
using Draverio.Common.Libraries.Ladders;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draverio.Core.Libraries.Ladders
{
    public class LibLad : ILibLad, IDisposable, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {
        private Library parent;
        private string name;
        private string path;
        private string comment;
        private bool ismain;
        private string initentryname;
        private int initaddress;
        private int initoccupied;
        private string dataentryname;
        private int dataaddress;
        private int dataoccupied;
        /// <summary>
        /// Args, InitThumbInfos and ThumbInfos expose these lists directly, and adding or removing
        /// items raises no property events.
        /// </summary>
        private List<LibLadArg> args;
        private List<ILibThumbInfo> initthumbinfos;
        private List<ILibThumbInfo> thumbinfos;

        public LibLad(Library _parent)
        {
            // Values are set through the property setters, so change events fire here too,
            // although nothing can be subscribed yet.
            Parent = _parent;
            // A fixed default name; Path and Comment start empty, while both entry names stay
            // null.
            Name = "新程序";
            Path = String.Empty;
            Comment = String.Empty;
            initthumbinfos = new List<ILibThumbInfo>();
            thumbinfos = new List<ILibThumbInfo>();
            args = new List<LibLadArg>();
        }

        public void Dispose()
        {
            // Going through the setter lets listeners see the parent being cleared; the lists are
            // left untouched.
            Parent = null;
        }

        public override string ToString() { return Name; }

        public Library Parent { get => parent; set => _SetParent(value); }
        ILibrary ILibLad.Parent { get => this.Parent; set => Parent = value as Library; }
        public string Name { get => name; set => _SetName(value); }
        public string Path { get => path; set => _SetPath(value); }
        public string Comment { get => comment; set => _SetComment(value); }
        public bool IsMain { get => ismain; set => _SetIsMain(value); }
        public string InitEntryName { get => initentryname; set => _SetInitEntryName(value); }
        public int InitAddress { get => initaddress; set => _SetInitAddress(value); }
        public int InitOccupied { get => initoccupied; set => _SetInitOccupied(value); }
        public string DataEntryName { get => dataentryname; set => _SetDataEntryName(value); }
        public int DataAddress { get => dataaddress; set => _SetDataAddress(value); }
        public int DataOccupied { get => dataoccupied; set => _SetDataOccupied(value); }
        public IList<LibLadArg> Args => args;
        public IList<ILibThumbInfo> InitThumbInfos => initthumbinfos;
        public IList<ILibThumbInfo> ThumbInfos => thumbinfos;

        /// <summary>
        /// Each setter follows the same order: announce the change, store the field, then announce
        /// completion, so a PropertyChanging handler still reads the old value.
        /// </summary>
        protected void _SetParent(Library value) { IvProp0("Parent"); parent = value; IvProp1("Parent"); }
        protected void _SetName(string value) { IvProp0("Name"); name = value; IvProp1("Name"); }
        protected void _SetPath(string value) { IvProp0("Path"); path = value; IvProp1("Path"); }
        protected void _SetComment(string value) { IvProp0("Comment"); comment = value; IvProp1("Comment"); }
        protected void _SetIsMain(bool value) { IvProp0("IsMain"); ismain = value; IvProp1("IsMain"); }
        protected void _SetInitEntryName(string value) { IvProp0("InitEntryName"); initentryname = value; IvProp1("InitEntryName"); }
        protected void _SetInitAddress(int value) { IvProp0("InitAddress"); initaddress = value; IvProp1("InitAddress"); }
        protected void _SetInitOccupied(int value) { IvProp0("InitOccupied"); initoccupied = value; IvProp1("InitOccupied"); }
        protected void _SetDataEntryName(string value) { IvProp0("DataEntryName"); dataentryname = value; IvProp1("DataEntryName"); }
        protected void _SetDataAddress(int value) { IvProp0("DataAddress"); dataaddress = value; IvProp1("DataAddress"); }
        protected void _SetDataOccupied(int value) { IvProp0("DataOccupied"); dataoccupied = value; IvProp1("DataOccupied"); }

#pragma warning disable IDE1006
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Both helpers do nothing when no handler is attached.
        /// </summary>
        protected void IvProp0(String propname) { PropertyChanging?.Invoke(this, new System.ComponentModel.PropertyChangingEventArgs(propname)); }
        protected void IvProp1(String propname) { PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propname)); }
#pragma warning restore IDE1006

        public void Save(LibraryLadderHeader hd)
        {
            FileFormat.AllocHeaderString(hd, 0, Name);
            FileFormat.AllocHeaderString(hd, 1, Path);
            FileFormat.AllocHeaderString(hd, 2, Comment);
            hd.dwIsMain = IsMain ? 1 : 0;
            hd.dwInitAddress = InitAddress;
            hd.dwInitOccupied = InitOccupied;
            hd.dwDataAddress = DataAddress;
            hd.dwDataOccupied = DataOccupied;
            // All child headers are allocated up front and in order (init thumb infos, then thumb
            // infos, then arguments), so each group's headers follow one another before any of
            // them is filled.
            LocatedFileHeader[] hd_inits = initthumbinfos.Select(thumbinfo =>
                FileFormat.AllocHeader(FileHeaderTypes.LIBRARY_LADDER_THUMBINFO)).ToArray();
            LocatedFileHeader[] hd_thumbs = thumbinfos.Select(thumbinfo =>
                FileFormat.AllocHeader(FileHeaderTypes.LIBRARY_LADDER_THUMBINFO)).ToArray();
            LocatedFileHeader[] hd_argumts = args.Select(arg =>
                FileFormat.AllocHeader(FileHeaderTypes.LIBRARY_LADDER_ARGUMENT)).ToArray();
            hd.dwInitThumbInfosCount = hd_inits.Length;
            // Each group stores its count and the position of its first header, or -1 when the
            // group is empty.
            hd.lpInitThumbInfos = hd_inits.FirstOrDefault()?.LPHeader ?? -1;
            hd.dwThumbInfosCount = hd_thumbs.Length;
            hd.lpThumbInfos = hd_thumbs.FirstOrDefault()?.LPHeader ?? -1;
            hd.dwArgsCount = hd_argumts.Length;
            hd.lpArgs = hd_argumts.FirstOrDefault()?.LPHeader ?? -1;
            // Thumb-info entries must be LibThumbInfo instances, because their Save is reached
            // through a cast.
            for (int t = 0; t < hd_inits.Length; t++)
            {
                LibraryLadderThumbInfoHeader hd_init = hd_inits[t].Header as LibraryLadderThumbInfoHeader;
                (initthumbinfos[t] as LibThumbInfo).Save(hd_init);
            }
            for (int t = 0; t < hd_thumbs.Length; t++)
            {
                LibraryLadderThumbInfoHeader hd_thumb = hd_thumbs[t].Header as LibraryLadderThumbInfoHeader;
                (thumbinfos[t] as LibThumbInfo).Save(hd_thumb);
            }
            for (int t = 0; t < hd_argumts.Length; t++)
            {
                LibraryLadderArgumentHeader hd_argumt = hd_argumts[t].Header as LibraryLadderArgumentHeader;
                args[t].Save(hd_argumt);
            }
        }
        public void Load(LibraryLadderHeader hd)
        {
            Name = FileFormat.GetString(hd.spName);
            Path = FileFormat.GetString(hd.spPath);
            Comment = FileFormat.GetString(hd.spComment);
            // Only bit 0 decides IsMain, so a stored 3 loads as true and a stored 2 loads as
            // false.
            IsMain = (hd.dwIsMain & 1) != 0;
            InitAddress = hd.dwInitAddress;
            InitOccupied = hd.dwInitOccupied;
            DataAddress = hd.dwDataAddress;
            DataOccupied = hd.dwDataOccupied;
            // Each group keeps its own cursor, which starts at the stored first position and steps
            // by each header's HeaderSize, so every group must be stored back to back.
            int lp_inits = hd.lpInitThumbInfos;
            int lp_thumbs = hd.lpThumbInfos;
            int lp_argums = hd.lpArgs;
            // All three lists are emptied first, so Load replaces the previous content instead of
            // adding to it.
            initthumbinfos.Clear();
            thumbinfos.Clear();
            args.Clear();
            for (int t = 0; t < hd.dwInitThumbInfosCount; t++)
            {
                LibraryLadderThumbInfoHeader hd_init = FileFormat.GetHeader(lp_inits, FileHeaderTypes.LIBRARY_LADDER_THUMBINFO) as LibraryLadderThumbInfoHeader;
                LibThumbInfo thumbinfo = new LibThumbInfo();
                thumbinfo.Load(hd_init);
                initthumbinfos.Add(thumbinfo);
                lp_inits += hd_init.HeaderSize;
            }
            for (int t = 0; t < hd.dwThumbInfosCount; t++)
            {
                LibraryLadderThumbInfoHeader hd_thumb = FileFormat.GetHeader(lp_thumbs, FileHeaderTypes.LIBRARY_LADDER_THUMBINFO) as LibraryLadderThumbInfoHeader;
                LibThumbInfo thumbinfo = new LibThumbInfo();
                thumbinfo.Load(hd_thumb);
                thumbinfos.Add(thumbinfo);
                lp_thumbs += hd_thumb.HeaderSize;
            }
            for (int t = 0; t < hd.dwArgsCount; t++)
            {
                LibraryLadderArgumentHeader hd_argum = FileFormat.GetHeader(lp_argums, FileHeaderTypes.LIBRARY_LADDER_ARGUMENT) as LibraryLadderArgumentHeader;
                // Each loaded argument gets this program as its parent.
                LibLadArg argum = new LibLadArg(this);
                argum.Load(hd_argum);
                args.Add(argum);
                lp_argums += hd_argum.HeaderSize;
            }
        }

        public int ArgCount => args.Count();
        /// <summary>
        /// Returns null for any index outside 0 to ArgCount-1.
        /// </summary>
        public ILibLadArg GetArg(int id)
        {
            if (id < 0 || id >= ArgCount) return null;
            return args[id];
        }

        /// <summary>
        /// Every call builds a new wrapper that pairs the requested unit kind with this program.
        /// </summary>
        public ILadUnitType GetLadType(Enum_ILadUnitType enumtype)
        {
            return new LadUnitTypeCallOrAtchLib(enumtype, this);
        }
    }
}
