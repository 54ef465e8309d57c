/*
 * Represents one input or output pin of a CFC object as an object of its own, holding its owner,
 * the variable it names and its connection to a route. Setters store the value and raise
 * property-change notifications through IvProp. Save and Load keep the connection as two indices,
 * the route's SavedIndex and the target slot, which PouCfc.Load turns back into links once all
 * routes exist.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.CodeSys.CFCs;
using Draverio.Common.Files;

namespace Draverio.Core.CodeSys.CFCs
{
    // CFCの引数クラス
    public class PouCfcArgument : PouCfcObject, IPouCfcArgument
    {
        /// <summary>
        /// The owning object; PouCfc adds its X and Y to the argument's X and Y to get the
        /// argument's absolute cell.
        /// </summary>
        protected PouCfcObject parent;

        protected IPouCfcRoute route;
        /// <summary>
        /// Indices read by Load and held until PouCfc.Load resolves them; -1 means unconnected, and
        /// routetargetindex starts at 0 because the constructor does not set it.
        /// </summary>
        protected int routeindex;
        protected int routetargetindex;

        protected bool isinput;
        protected bool isoutput;
        protected ICsVar variable;

        public PouCfcArgument(PouCfcObject _parent)
            : base(_parent.Cfc, Enum_PouCfcObject.Argument)
        {
            parent = _parent;

            route = null;
            routeindex = -1;
        }

        public PouCfcObject Parent
        {
            get
            {
                return parent;
            }
        }
        IPouCfcObject IPouCfcArgument.Parent
        {
            get
            {
                return Parent;
            }
        }
        public string Name
        {
            get
            {
                return _GetName();
            }
        }
        public IPouCfcRoute Route
        {
            get
            {
                return route;
            }
            set
            {
                _SetRoute(value);
            }
        }
        public int RouteIndex
        {
            get
            {
                return routeindex;
            }
        }
        public int RouteTargetIndex
        {
            get
            {
                return routetargetindex;
            }
        }

        public bool IsInput
        {
            get
            {
                return isinput;
            }
            set
            {
                _SetIsInput(value);
            }
        }
        public bool IsOutput
        {
            get
            {
                return isoutput;
            }
            set
            {
                _SetIsOutput(value);
            }
        }
        public ICsVar Variable
        {
            get
            {
                return variable;
            }
            set
            {
                _SetVariable(value);
            }
        }

        /// <summary>
        /// Empty rather than null when no variable is assigned.
        /// </summary>
        protected string _GetName()
        {
            return variable?.Name ?? string.Empty;
        }
        protected void _SetRoute( IPouCfcRoute value )
        {
            route = value;

            IvProp("Route");
        }
        protected void _SetIsInput( bool value)
        {
            isinput = value;

            IvProp("IsInput");
        }
        protected void _SetIsOutput(bool value)
        {
            isoutput = value;

            IvProp("IsOutput");
        }
        /// <summary>
        /// Name is derived from the variable, so both notifications are raised.
        /// </summary>
        protected void _SetVariable( ICsVar value)
        {
            variable = value;

            IvProp("Variable");
            IvProp("Name");
        }
        public override FileHeaderTypes GetHeaderType()
        {
            return FileHeaderTypes.CodeSys_Cfc_Arg;
        }
        /// <summary>
        /// Base fields are written first, and argument fields only when the header is the argument
        /// type. dwRouteIndex relies on SavedIndex having been assigned by PouCfc.Save in the same
        /// pass; -1 marks no route.
        /// </summary>
        public override void Save(FileHeader_CodeSys_CfcObject _hd)
        {
            base.Save(_hd);

            if (!(_hd is FileHeader_CodeSys_CfcArgument))
                return;

            FileHeader_CodeSys_CfcArgument hd = (FileHeader_CodeSys_CfcArgument)_hd;
            hd.dwRouteIndex = -1;

            if( route != null )
            {
                hd.dwRouteIndex = route.SavedIndex;

                // bValue1 gets the slot of the route target pointing at this argument, the last
                // one if several match. The value is cast to byte, so slots above 255 wrap. For a
                // source argument no slot matches, and bValue1 is not written here.
                for (int i = 0; i < route.Count; i++)
                {
                    if (route[i].Target == this)
                    {
                        hd.bValue1 = (byte)i;
                    }
                }
            }
        }
        /// <summary>
        /// Only the indices are restored; Route is left unchanged until PouCfc.Load links it.
        /// </summary>
        public override void Load(FileHeader_CodeSys_CfcObject _hd)
        {
            base.Load(_hd);

            if (!(_hd is FileHeader_CodeSys_CfcArgument))
                return;

            FileHeader_CodeSys_CfcArgument hd = (FileHeader_CodeSys_CfcArgument)_hd;

            routeindex = hd.dwRouteIndex;
            routetargetindex = hd.bValue1;
        }
    }
}
