/*
 * A CFC output element that keeps a text, "???" until one is set, and one input argument where an
 * incoming route ends. Its Route property reads and writes that argument's route. Save puts the
 * text in the header's string slot 0, sets lpRoute to the argument's own header and saves the
 * argument there. Load reads both back and replaces the argument with the one found at lpRoute.
 * Clone goes through Load(PouCfcObject), which adds only Text to the base data, so the copy keeps
 * the argument its constructor made.
 */
using System.Collections.Generic;
using System.Text;
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys.CFCs;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.CodeSys;

namespace Draverio.Core.CodeSys.CFCs
{
    public class PouCfcOutput : PouCfcObject, IPouCfcOutput
    {
        private PouCfcArgument _routetarget;
        private string _var;
        public PouCfcOutput(PouCfc _cfc) : base(_cfc, Enum_PouCfcObject.Output) {
            this._var = "???";
            // Marked as input because routes end at an output element; GetArguments yields only
            // this argument.
            this._routetarget = new PouCfcArgument(this) { IsInput = true };
        }
        #region IPouCfcOutput Members
        public PouCfcArgument RouteTarget { get { return this._routetarget; } }
        IPouCfcArgument IPouCfcOutput.RouteTarget { get { return this.RouteTarget; } }
        public IPouCfcRoute Route { get { return this._routetarget.Route; } set { this._routetarget.Route = value; } }
        /// <summary>
        /// The cast throws InvalidCastException for an IPouCfcRoute that is not a PouCfcRoute; null
        /// passes through unchanged.
        /// </summary>
        IPouCfcRoute IPouCfcOutput.Route { get { return this.Route; } set { this.Route = (PouCfcRoute)value; } }
        #endregion
        #region IPouCfcObject Members
        public string Text { get { return this._var; } set { this._SetText(value); } }
        protected void _SetText(string value) {
            this._var = value;
            IvProp("Text");
        }
        #endregion
        #region PouCfcObject Members
        public override PouCfcObject Clone() {
            var _newone = new PouCfcOutput(this.cfc);
            _newone.Load(this);
            return _newone;
        }
        public override void Load(PouCfcObject that)
        {
            base.Load(that);
            // An object of another kind contributes only the base data.
            if (!(that is PouCfcOutput))
                return;
            var _that = that as PouCfcOutput;
            this.Text = _that.Text;
        }
        public override FileHeaderTypes GetHeaderType()
        {
            return FileHeaderTypes.CodeSys_CfcSingle;
        }
        public override void Save(FileHeader_CodeSys_CfcObject _hd)
        {
            base.Save(_hd);
            if (!(_hd is FileHeader_CodeSys_CfcSingle))
                return;
            var _cast = (FileHeader_CodeSys_CfcSingle)_hd;
            // The argument's header is located first so that its position can go into lpRoute and
            // the argument can then fill it.
            var targetlocate = this._routetarget.LocateFileHeader();
            FileFormat.AllocHeaderString(_cast, 0, this.Text);
            _cast.lpRoute = targetlocate.LPHeader;
            this._routetarget.Save((FileHeader_CodeSys_CfcArgument)targetlocate.Header);
        }
        public override void Load(FileHeader_CodeSys_CfcObject _hd)
        {
            base.Load(_hd);
            if (!(_hd is FileHeader_CodeSys_CfcSingle))
                return;
            var _cast = (FileHeader_CodeSys_CfcSingle)_hd;
            this.Text = FileFormat.GetString(_cast.spText);
            this._routetarget = PouCfcObject.LoadFile(_cast.lpRoute, this.cfc, this) as PouCfcArgument;
        }
        #endregion
        #region IPouCfcArgument Members
        public override IEnumerable<IPouCfcArgument> GetArguments() {
            yield return this._routetarget;
            yield break;
        }
        #endregion
    }
}
