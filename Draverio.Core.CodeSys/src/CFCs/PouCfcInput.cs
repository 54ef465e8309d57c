/*
 * Models a CFC input box: a text plus a single output argument that serves as the source end of a
 * route. The Route property reads and writes the route on that argument, so connecting the box
 * means connecting its argument. Save allocates a header for the argument, records its position in
 * lpRoute and writes the argument there. Load replaces the argument with the one found at lpRoute.
 */
using System.Collections.Generic;
using System.Text;


using Draverio.Common.Files;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.CFCs;

namespace Draverio.Core.CodeSys.CFCs
{
    public class PouCfcInput : PouCfcObject, IPouCfcInput
    {
        #region cfc_input
        #region datum

        /// <summary>
        /// The box's only argument. Because it is an output and an input box starts output rows at
        /// 0, the base layout places it at X = Width, Y = 0.
        /// </summary>
        private PouCfcArgument routesource;
        private string text;

        #endregion

        public PouCfcInput(PouCfc _cfc) : base(_cfc, Enum_PouCfcObject.Input)
        {
            // assert.
            text = "???";
            routesource = new PouCfcArgument(this) { IsOutput = true };
        }

        public PouCfcArgument RouteSource { get { return routesource; } }
        IPouCfcArgument IPouCfcInput.RouteSource { get { return RouteSource; } }
        public IPouCfcRoute Route
        {
            get { return routesource.Route; }
            set { routesource.Route = value; }
        }
        public string Text
        {
            get { return text; }
            set { _SetText(value); }
        }

        protected void _SetText(string value)
        {
            // set.
            text = value;
            // event.
            IvProp("Text");
        }

        #region PouCfcObject

        /// <summary>
        /// The copy gets text, position, size and Identify from Load. It keeps the fresh,
        /// unconnected argument from its own constructor, so the route is not copied.
        /// </summary>
        public override PouCfcObject Clone()
        {
            // new.
            PouCfcInput _ret = new PouCfcInput(cfc);
            // set.
            _ret.Load(this);
            // ret.
            return _ret;
        }

        public override void Load(PouCfcObject that)
        {
            base.Load(that);
            // assert.
            if(!(that is PouCfcInput)) return;
            // convert.
            var input = that as PouCfcInput;
            // set.
            Text = input.Text;
        }

        #endregion

        #region IFileHeader

        public override FileHeaderTypes GetHeaderType() { return FileHeaderTypes.CodeSys_CfcSingle; }

        public override void Save(FileHeader_CodeSys_CfcObject _hd)
        {
            base.Save(_hd);
            // assert.
            if(!(_hd is FileHeader_CodeSys_CfcSingle)) return;
            // convert.
            var single = ( FileHeader_CodeSys_CfcSingle ) _hd;
            var z_routesource = routesource.LocateFileHeader();
            // set.
            FileFormat.AllocHeaderString(single, 0, Text);
            // Records where the argument header lies, so Load can find the argument again through
            // lpRoute.
            single.lpRoute = z_routesource.LPHeader;
            // set.
            routesource.Save(( FileHeader_CodeSys_CfcArgument ) z_routesource.Header);
        }

        /// <summary>
        /// When the header at lpRoute does not load as an argument, routesource becomes null and
        /// GetArguments then yields null.
        /// </summary>
        public override void Load(FileHeader_CodeSys_CfcObject _hd)
        {
            base.Load(_hd);
            // assert.
            if(!(_hd is FileHeader_CodeSys_CfcSingle)) return;
            // convert.
            var single = ( FileHeader_CodeSys_CfcSingle ) _hd;
            // set.
            Text = FileFormat.GetString(single.spText);
            // get.
            routesource = PouCfcObject.LoadFile(single.lpRoute, cfc, this) as PouCfcArgument;
        }

        public override IEnumerable<IPouCfcArgument> GetArguments()
        {
            // iterator.
            yield return routesource;
        }

        #endregion
        #endregion
    }
}
