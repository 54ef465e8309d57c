/*PATH:Draverio.Core/CodeSys/SFCs/PouSfcAction.cs*/
using Draverio.Common.Files;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.SFCs;
using Draverio.Core.CodeSys.Values;
using System.Text;
using static Draverio.Common.Files.FileFormat;

namespace Draverio.Core.CodeSys.SFCs
{
    /// <summary>
    /// An SFC object that adds a name, a flag string and two call targets to the base node. Only
    /// Flag and Name go into the file header; CallPou and CallObj are neither saved nor loaded
    /// here.
    /// </summary>
    public class PouSfcAction : PouSfcObj, IPouSfcAction
    {
        protected string name;
        protected string flag;
        protected IPou callpou;
        protected IPouSfcObj callobj;

        //-------------------------------- 

        public PouSfcAction(Enum_PouSfcObj _e)
            : base(_e)
        {
            // "???" stays as the visible name until the Name setter or Load replaces it. Flag and
            // CallObj keep their default null.
            this.name = "???";
            this.callpou = null;
        }

        //--------------------------------

        public string Name { get => name; set => this._SetName(value); }
        /// <summary>
        /// Each setter stores the value and then raises PropertyChanged with the property's name
        /// through IvProp, so bound views see every change, including those made by Load.
        /// </summary>
        public string Flag { get => flag; set => this._SetFlag(value); }
        public IPou CallPou { get => callpou; set => this._SetCallPou(value); }
        public IPouSfcObj CallObj { get => callobj; set => this._SetCallObj(value); }

        //--------------------------------

        protected void _SetName(string value)
        {
            this.name = value;
            this.IvProp("Name");
        }
        protected void _SetFlag(string value)
        {
            this.flag = value;
            this.IvProp("Flag");
        }
        protected void _SetCallPou(IPou value)
        {
            this.callpou = value;
            this.IvProp("CallPou");
        }
        protected void _SetCallObj(IPouSfcObj value)
        {
            this.callobj = value;
            this.IvProp("CallObj");
        }

        //--------------------------------

        protected override Common.Files.FileHeaderTypes GetHeaderType()
        {
            return Common.Files.FileHeaderTypes.SfcAction;
        }
        /// <summary>
        /// The base call writes the kind byte first. If the header is not an SfcAction header, only
        /// that kind byte is written. String slot 0 holds Flag and slot 1 holds Name, and Load
        /// reads them back from spFlag and spName.
        /// </summary>
        public override void Save(Common.Files.FileHeader_CodeSys_SfcObject _hd)
        {
            base.Save(_hd);
            if (!(_hd is Common.Files.FileHeader_CodeSys_SfcAction)) { return; }
            Common.Files.FileHeader_CodeSys_SfcAction hd = (Common.Files.FileHeader_CodeSys_SfcAction)_hd;
            FileFormat.AllocHeaderString(hd, 0, this.Flag);
            FileFormat.AllocHeaderString(hd, 1, this.Name);
        }
        public override void Load(Common.Files.FileHeader_CodeSys_SfcObject _hd)
        {
            // Load assigns through the properties rather than the fields, so PropertyChanged fires
            // for Flag and Name as well as for the base fields. A header of another type restores
            // only the kind.
            base.Load(_hd);
            if (!(_hd is Common.Files.FileHeader_CodeSys_SfcAction)) { return; }
            Common.Files.FileHeader_CodeSys_SfcAction hd = (Common.Files.FileHeader_CodeSys_SfcAction)_hd;
            this.Flag = FileFormat.GetString(hd.spFlag);
            this.Name = FileFormat.GetString(hd.spName);
        }
    }
}
