/*
 * A CFC selector element with a name, a data type and a list of arguments. A new selector starts
 * with one input and two outputs. Load discards these and rebuilds the list from the stored
 * argument headers, so a loaded selector has exactly the arguments that load. Save writes Name to
 * string slot 0, then the item count and the position of the first argument header, or -1 when
 * there are none. It then saves each argument into its own header. DataType is not written by this
 * Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys.CFCs;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.CodeSys;

namespace Draverio.Core.CodeSys.CFCs
{
    public class PouCfcSelector : PouCfcObject, IPouCfcSelector
    {
        protected string name;
        protected IPou datatype;
        protected List<PouCfcArgument> items;
        public PouCfcSelector(PouCfc _cfc)
            : base(_cfc, Enum_PouCfcObject.Selector) {
            this.name = "???";
            this.items = new List<PouCfcArgument>();
            // The default layout is one input at index 0 followed by two outputs.
            this.items.Add(new PouCfcArgument(this) { IsInput = true });
            this.items.Add(new PouCfcArgument(this) { IsOutput = true });
            this.items.Add(new PouCfcArgument(this) { IsOutput = true });
        }
        #region IPouCfcSelector Members
        public string Name { get { return this.name; } set { this._SetName(value); } }
        public IPou DataType { get { return this.datatype; } set { this._SetDataType(value); } }
        #endregion
        #region IPouCfcSelector Set Methods
        protected void _SetName(string value) {
            this.name = value;
            IvProp("Name");
        }
        protected void _SetDataType(IPou value) {
            this.datatype = value;
            IvProp("DataType");
        }
        #endregion
        #region IPouCfcSelector Items Members
        public IList<PouCfcArgument> Items { get { return this.items; } }
        #endregion
        #region IQList<IPouCfcArgument> Members
        public int Count { get { return this.items.Count(); } }
        /// <summary>
        /// Out-of-range indexes return null instead of throwing.
        /// </summary>
        public IPouCfcArgument this[int id] { get { if (id < 0 || id >= this.Count) return null; return this.items[id]; } }
        #endregion
        #region PouCfcObject Members
        public override FileHeaderTypes GetHeaderType()
        {
            return FileHeaderTypes.CodeSys_CfcSelector;
        }
        public override void Save(FileHeader_CodeSys_CfcObject _hd)
        {
            base.Save(_hd);
            if (!(_hd is FileHeader_CodeSys_CfcSelector))
                return;
            var _cast = (FileHeader_CodeSys_CfcSelector)_hd;
            var _args = items.Select(_item => _item.LocateFileHeader()).ToArray();
            FileFormat.AllocHeaderString(_cast, 0, this.Name);
            _cast.dwItemsCount = this.items.Count();
            _cast.lpItems = _args.FirstOrDefault()?.LPHeader ?? -1;
            for (int l = 0; l < _args.Length; l++) {
                var _h = (FileHeader_CodeSys_CfcArgument)_args[l].Header;
                this.items[l].Save(_h);
            }
        }
        public override void Load(FileHeader_CodeSys_CfcObject _hd)
        {
            base.Load(_hd);
            if (!(_hd is FileHeader_CodeSys_CfcSelector))
                return;
            var _cast = (FileHeader_CodeSys_CfcSelector)_hd;
            var hd = _cast.lpItems;
            this.Name = FileFormat.GetString(_cast.spName);
            this.items.Clear();
            // Argument headers are read back to back from lpItems. Arguments that do not load are
            // skipped, so the list can be shorter than dwItemsCount. Zero stored items leave it
            // empty, without the default input and outputs.
            for (int l = 0; l < _cast.dwItemsCount; l++) {
                var _h = (FileHeader_CodeSys_CfcArgument)FileFormat.GetHeader(hd, FileHeaderTypes.CodeSys_CfcArgument);
                var _object = PouCfcObject.LoadFile(hd, cfc, this) as PouCfcArgument;
                hd += _h.HeaderSize;
                if (_object != null)
                    this.items.Add(_object);
            }
        }
        #endregion
        #region IPouCfcArgument Members
        public override IEnumerable<IPouCfcArgument> GetArguments() {
            return this.items;
        }
        #endregion
    }
}
