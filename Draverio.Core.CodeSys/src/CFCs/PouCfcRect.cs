/*
 * A CFC box that calls either an operator or a POU, not both. Setting a non-null Operator clears
 * CallPou, and setting a non-null CallPou clears Operator. Each setter then derives Name and
 * BlockName and calls RebuildInputAndOutput, which pads the argument list to what the callee
 * needs. NameApply turns a typed name into a callee, trying an operator type first and a POU of
 * the chart's parent second. Save and Load here handle BlockName, Name and the arguments. Load
 * leaves Operator and CallPou as they were, so the callee is found again through NameApply or the
 * setters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys.CFCs;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.CodeSys;

namespace Draverio.Core.CodeSys.CFCs
{
    public class PouCfcRect : PouCfcObject, IPouCfcRect
    {
        private string _name;
        private CsOperator _oper;
        private string _blockname;
        private ICsVar _block;
        private IPou _callpou;
        /// <summary>
        /// Inputs and outputs share this one list; padding always appends new arguments at the end.
        /// </summary>
        private List<PouCfcArgument> _items;
        public PouCfcRect(PouCfc _cfc) : base(_cfc, Enum_PouCfcObject.Rect) {
            this._name = "???";
            this._blockname = "???";
            this._items = new List<PouCfcArgument>();
        }
        #region IPouCfcRect Members
        public string Name { get { return this._name; } set { this._SetName(value); } }
        public CsOperator Operator { get { return this._oper; } set { this._SetOperator(value); } }
        ICsOperator IPouCfcRect.Operator { get { return this.Operator; } set { this.Operator = (CsOperator)value; } }
        public string BlockName { get { return this._blockname; } set { this._SetBlockName(value); } }
        public ICsVar Block { get { return this._block; } set { this._SetBlock(value); } }
        public IPou CallPou { get { return this._callpou; } set { this._SetCallPou(value); } }
        #endregion
        #region IPouCfcRect Set Methods
        protected void _SetName(string value) {
            this._name = value;
            IvProp("Name");
        }
        protected void _SetOperator(CsOperator value) {
            this._oper = value;
            IvProp("Operator");
            // A null operator only records the change and does not clear CallPou, so
            // Load(PouCfcObject) can set Operator to null and then assign a POU.
            if (this._oper != null) {
                this._callpou = null;
                IvProp("CallPou");
                this.Name = this._oper.Type.Name;
                this.BlockName = string.Empty;
            }
            this.RebuildInputAndOutput();
            this.InvalidateView();
        }
        protected void _SetBlockName(string value) {
            this._blockname = value;
            IvProp("BlockName");
        }
        protected void _SetBlock(ICsVar value) {
            this._block = value;
            IvProp("Block");
        }
        protected void _SetCallPou(IPou value) {
            this._callpou = value;
            IvProp("CallPou");
            if (this._callpou != null) {
                this._oper = null;
                IvProp("Operator");
                this.Name = this._callpou.FullPath;
                // Only a function block gets a block name: an existing one is kept and an empty
                // one becomes "???". Any other POU kind gets an empty BlockName.
                if (this._callpou.EnumAncestor == Enum_Pou.Function_Block) {
                    if (string.IsNullOrEmpty(this.BlockName))
                        this.BlockName = "???";
                } else
                    this.BlockName = string.Empty;
            }
            this.RebuildInputAndOutput();
            this.InvalidateView();
        }
        #endregion
        #region IPouCfcRect Items Members
        public IList<PouCfcArgument> Items { get { return this._items; } }
        #endregion
        #region IQList<IPouCfcArgument> Members
        public int Count { get { return this._items.Count(); } }
        /// <summary>
        /// Out-of-range indexes return null instead of throwing.
        /// </summary>
        public IPouCfcArgument this[int id] { get { if (id < 0 || id >= this.Count) return null; return this._items[id]; } }
        #endregion
        #region PouCfcObject Members
        public override PouCfcObject Clone() {
            var _newone = new PouCfcRect(this.cfc);
            _newone.Load(this);
            return _newone;
        }
        /// <summary>
        /// Order matters. Name and BlockName are copied first, then Operator, whose setter can
        /// overwrite both from the operator type. CallPou comes last, and a null CallPou leaves the
        /// operator in place. This override copies no arguments; the setters' rebuild adds fresh
        /// ones.
        /// </summary>
        public override void Load(PouCfcObject that)
        {
            base.Load(that);
            if (!(that is PouCfcRect))
                return;
            var _that = that as PouCfcRect;
            this.Name = _that.Name;
            this.BlockName = _that.BlockName;
            this.Operator = _that.Operator;
            this.CallPou = _that.CallPou;
        }
        public override FileHeaderTypes GetHeaderType()
        {
            return FileHeaderTypes.CodeSys_CfcRectangle;
        }
        public override void Save(FileHeader_CodeSys_CfcObject _hd)
        {
            base.Save(_hd);
            if (!(_hd is FileHeader_CodeSys_CfcRectangle))
                return;
            var _cast = (FileHeader_CodeSys_CfcRectangle)_hd;
            // lpItems points at the first argument header, or is -1 when there are no arguments,
            // and Load reads the run of argument headers from there.
            var _args = _items.Select(_item => _item.LocateFileHeader()).ToArray();
            FileFormat.AllocHeaderString(_cast, 0, this.BlockName);
            FileFormat.AllocHeaderString(_cast, 1, this.Name);
            _cast.dwItemsCount = this._items.Count();
            _cast.lpItems = _args.FirstOrDefault()?.LPHeader ?? -1;
            for (int l = 0; l < _args.Length; l++) {
                var _h = (FileHeader_CodeSys_CfcArgument)_args[l].Header;
                this._items[l].Save(_h);
            }
        }
        public override void Load(FileHeader_CodeSys_CfcObject _hd)
        {
            base.Load(_hd);
            if (!(_hd is FileHeader_CodeSys_CfcRectangle))
                return;
            var _cast = (FileHeader_CodeSys_CfcRectangle)_hd;
            var hd = _cast.lpItems;
            this.BlockName = FileFormat.GetString(_cast.spBlockName);
            this.Name = FileFormat.GetString(_cast.spName);
            this._items.Clear();
            // Argument headers are read back to back, each advanced past by its HeaderSize.
            // Anything that does not load as a PouCfcArgument is skipped, so fewer than
            // dwItemsCount items can result.
            for (int l = 0; l < _cast.dwItemsCount; l++) {
                var _h = (FileHeader_CodeSys_CfcArgument)FileFormat.GetHeader(hd, FileHeaderTypes.CodeSys_CfcArgument);
                var _object = PouCfcObject.LoadFile(hd, cfc, this) as PouCfcArgument;
                hd += _h.HeaderSize;
                if (_object != null)
                    this._items.Add(_object);
            }
        }
        #endregion
        #region PouCfcRect Methods
        /// <summary>
        /// Adds arguments until the box has as many as its callee needs, then binds POU variables
        /// to them by position. It never removes or reorders arguments, and it does nothing when
        /// neither Operator nor CallPou is set.
        /// </summary>
        public void RebuildInputAndOutput() {
            if (this._oper == null && this._callpou == null)
                return;
            var _inputs = new List<PouCfcArgument>();
            var _outputs = new List<PouCfcArgument>();
            var _mincount_input = 0;
            var _mincount_output = 0;
            foreach (var item in this._items) {
                // An argument flagged as output counts as an output even if it is also flagged as
                // input; one with neither flag joins neither list.
                if (item.IsOutput)
                    _outputs.Add(item);
                else if (item.IsInput)
                    _inputs.Add(item);
            }
            var _vin = new List<ICsVar>();
            var _vou = new List<ICsVar>();
            if (_callpou != null) {
                foreach (var item in this._callpou.Variables) {
                    if (item.E == Enum_CsVar.Input)
                        _vin.Add(item);
                    // InOut variables join the outputs, in the order of the POU's Variables.
                    if (item.E == Enum_CsVar.Output || item.E == Enum_CsVar.InOut)
                        _vou.Add(item);
                }
            }
            if (this._oper != null) {
                _mincount_input += this._oper.InputCount;
                _mincount_output += this._oper.OutputCount;
                // An extendable operator keeps every input the box already has, even beyond its
                // InputCount.
                if (this._oper.Type.EnableInputExtend)
                    _mincount_input = Math.Max(_mincount_input, _inputs.Count());
            } else if (this._callpou != null) {
                _mincount_input += _vin.Count();
                _mincount_output += _vou.Count();
            } else {
                _mincount_input = Math.Max(_mincount_input, _inputs.Count());
                _mincount_output = Math.Max(_mincount_output, _outputs.Count());
            }
            // Example: a POU with inputs A and B and output Q, on a box holding one input
            // argument, gives minimums 2 and 1. One input and one output are appended; then the
            // old input is bound to A, the new input to B and the new output to Q.
            while (_inputs.Count() < _mincount_input) {
                var _newone = new PouCfcArgument(this);
                _newone.IsInput = true;
                _newone.InvalidateView();
                this._items.Add(_newone);
                _inputs.Add(_newone);
            }
            while (_outputs.Count() < _mincount_output) {
                var _newone = new PouCfcArgument(this);
                _newone.IsOutput = true;
                _newone.InvalidateView();
                this._items.Add(_newone);
                _outputs.Add(_newone);
            }
            // With an operator, CallPou is null and both variable lists are empty, so no Variable
            // changes. Arguments beyond the number of POU variables keep their current Variable.
            for (int l = 0; l < _mincount_input; l++) {
                var _in = _inputs[l];
                if (l >= 0 && l < _vin.Count())
                    _in.Variable = _vin[l];
            }
            for (int l = 0; l < _mincount_output; l++) {
                var _in = _outputs[l];
                if (l >= 0 && l < _vou.Count())
                    _in.Variable = _vou[l];
            }
        }
        /// <summary>
        /// Compares the total item count, inputs and outputs together, with number. A box with two
        /// inputs and one output gets one new input from FillInput(4), and none once it holds four
        /// items.
        /// </summary>
        public void FillInput(int number) {
            while (this.Count < number) {
                var _newone = new PouCfcArgument(this);
                _newone.IsInput = true;
                _newone.InvalidateView();
                this._items.Add(_newone);
            }
        }
        public void FillOutput(int number) {
            while (this.Count < number) {
                var _newone = new PouCfcArgument(this);
                _newone.IsOutput = true;
                _newone.InvalidateView();
                this._items.Add(_newone);
            }
        }
        #endregion
        #region IPouCfcArgument Members
        public override IEnumerable<IPouCfcArgument> GetArguments() {
            return this._items;
        }
        #endregion
        #region IPouCfcObject Members
        /// <summary>
        /// An empty name, or one matching neither an operator type nor a POU, leaves Operator and
        /// CallPou unchanged.
        /// </summary>
        public override void NameApply() {
            base.NameApply();
            if (string.IsNullOrEmpty(this.Name)) return;
            // An operator type wins over a POU of the same name; a found IPou that is not a Pou
            // counts as not found.
            var _oper = CsOperatorType.Parse(this.Name);
            var _pou = this.Cfc?.Parent?.FindPou(this.Name) as Pou;
            if (_oper != null) {
                var _newoper = new CsOperator(_oper);
                // Keeps the box's current inputs: with three input arguments and an operator
                // default of two, InputCount becomes 3.
                if (_oper.EnableInputExtend) {
                    var _inputs = this.Items.Count(_item => _item.IsInput);
                    _newoper.InputCount = Math.Max(_newoper.InputCount, _inputs);
                }
                this.Operator = _newoper;
                // Assigning null does not clear the operator just set, since _SetCallPou only
                // clears Operator for a non-null POU.
                CallPou = null;
            } else if (_pou != null) {
                this.Operator = null;
                this.CallPou = _pou;
            }
        }
        #endregion
    }
}
