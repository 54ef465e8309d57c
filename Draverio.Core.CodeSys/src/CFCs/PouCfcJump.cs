/*
 * Models a CFC jump box: a text plus a single input argument that is the target end of a route.
 * Route reads and writes the route held by that argument. Save allocates a header for the
 * argument, stores its position in lpRoute and writes the argument into it, and Load rebuilds the
 * argument from lpRoute. Clone copies text and geometry but not the route.
 */
using System.Collections.Generic;
using System.Text;


using Draverio.Common.Files;
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.CFCs;

namespace Draverio.Core.CodeSys.CFCs
{
    public class PouCfcJump : PouCfcObject, IPouCfcJump
    {
        #region cfc_jump
        #region datum

        /// <summary>
        /// The box's only argument. Being an input on a kind that starts input rows at 1, it is
        /// placed by the base layout at X = -1, Y = 1.
        /// </summary>
        private PouCfcArgument routetarget;
        private string text;

        #endregion

        public PouCfcJump(PouCfc _cfc) : base(_cfc, Enum_PouCfcObject.Jump)
        {
            // assert.
            text = "???";
            routetarget = new PouCfcArgument(this) { IsInput = true };
        }

        public PouCfcArgument RouteTarget { get { return routetarget; } }
        IPouCfcArgument IPouCfcJump.RouteTarget { get { return RouteTarget; } }
        public IPouCfcRoute Route
        {
            get { return routetarget.Route; }
            set { routetarget.Route = value; }
        }
        public string Text { get { return text; } set { _SetText(value); } }

        #region PouCfcObject

        /// <summary>
        /// Goes through Load(PouCfcObject), so the copy keeps the unconnected argument its own
        /// constructor made.
        /// </summary>
        public override PouCfcObject Clone()
        {
            // new.
            PouCfcJump _ret = new PouCfcJump(cfc);
            // set.
            _ret.Load(this);
            // ret.
            return _ret;
        }

        public override void Load(PouCfcObject that)
        {
            base.Load(that);
            // assert.
            if(!(that is PouCfcJump)) return;
            // convert.
            var jump = that as PouCfcJump;
            // set.
            Text = jump.Text;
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
            var z_routetarget = routetarget.LocateFileHeader();
            // set.
            FileFormat.AllocHeaderString(single, 0, Text);
            // Lets Load find the argument header again; jump and input both use the shared
            // single-object header type.
            single.lpRoute = z_routetarget.LPHeader;
            // set.
            routetarget.Save(( FileHeader_CodeSys_CfcArgument ) z_routetarget.Header);
        }

        /// <summary>
        /// If the header at lpRoute does not load as an argument, routetarget becomes null and
        /// GetArguments yields null.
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
            routetarget = PouCfcObject.LoadFile(single.lpRoute, cfc, this) as PouCfcArgument;
        }

        public override IEnumerable<IPouCfcArgument> GetArguments()
        {
            // iterator.
            yield return routetarget;
        }

        protected void _SetText(string value)
        {
            // set.
            text = value;
            // event.
            IvProp("Text");
        }

        #endregion
        #endregion
    }
}
