/*
 * One end of a route: the argument it reaches, a direct flag and a list of integer moves. Save
 * writes the moves as comma-separated decimal text into the header's string slot 0, so 10, -4, 3
 * becomes "10,-4,3". Load parses that text back into the list. IsDirect is written by neither
 * method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys.CFCs;
using Draverio.Common.Programs.CodeSys;

namespace Draverio.Core.CodeSys.CFCs
{
    public class PouCfcRouteTarget : PouCfcObject, IPouCfcRouteTarget
    {
        private PouCfcRoute route;
        private PouCfcArgument target;
        private bool isdirect;
        private List<int> moves;
        #region PouCfcRouteTarget Constructors
        /// <summary>
        /// _target must not be null because its chart is read first; _route may be null.
        /// </summary>
        public PouCfcRouteTarget(PouCfcRoute _route, PouCfcArgument _target) : base(_target.Cfc, Enum_PouCfcObject.RouteTarget) {
            this.route = _route;
            this.target = _target;
            this.moves = new List<int>();
        }
        #endregion
        #region IPouCfcRouteTarget Members
        public PouCfcRoute Route { get { return this.route; } }
        IPouCfcRoute IPouCfcRouteTarget.Route { get { return this.Route; } }
        public PouCfcArgument Target { get { return this.target; } set { this.target = value; } }
        IPouCfcArgument IPouCfcRouteTarget.Target { get { return this.target; } }
        public bool IsDirect { get { return this.isdirect; } set { this.isdirect = value; } }
        /// <summary>
        /// The live list is exposed so callers edit the moves in place; Save writes whatever it
        /// holds at that moment.
        /// </summary>
        public IList<int> Moves { get { return this.moves; } }
        #endregion
        #region PouCfcObject Members
        public override FileHeaderTypes GetHeaderType()
        {
            return FileHeaderTypes.CodeSys_CfcRouteTarget;
        }
        public override void Save(FileHeader_CodeSys_CfcObject _hd)
        {
            base.Save(_hd);
            if (!(_hd is FileHeader_CodeSys_CfcRouteTarget))
                return;
            var _cast = (FileHeader_CodeSys_CfcRouteTarget)_hd;
            var sb = new StringBuilder();
            foreach (var move in moves) {
                if (sb.Length > 0)
                    sb.Append(",");
                sb.Append(move);
            }
            FileFormat.AllocHeaderString(_cast, 0, sb.ToString());
        }
        public override void Load(FileHeader_CodeSys_CfcObject _hd)
        {
            base.Load(_hd);
            if (!(_hd is FileHeader_CodeSys_CfcRouteTarget))
                return;
            // Split always yields at least one piece, so an empty string is handled apart and
            // loads as an empty list.
            string sPath = FileFormat.GetString(((FileHeader_CodeSys_CfcRouteTarget)_hd).spMovePath);
            string[] ss = string.IsNullOrEmpty(sPath) ? new string[0] : sPath.Split(new char[] { ',' });
            moves.Clear();
            foreach (var s in ss) {
                var _id = 0;
                // A piece that is not an integer, such as the empty middle of "1,,2", loads as 0
                // and gives 1, 0, 2. The list keeps one entry per piece.
                int.TryParse(s, out _id);
                moves.Add(_id);
            }
        }
        #endregion
    }
}
