/*
 * A CFC connection from one source argument to any number of route targets. Save writes the target
 * count and the position of the first target header, or -1 with no targets, then lets each target
 * fill its own located header. Load walks that many headers from lpTargets and replaces the
 * current list with those that load as PouCfcRouteTarget.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Collection;
using Draverio.Common.Files;
using Draverio.Common.Programs;
using Draverio.Common.Programs.CodeSys.CFCs;
using Draverio.Common.Programs.CodeSys;

namespace Draverio.Core.CodeSys.CFCs
{
    public class PouCfcRoute : PouCfcObject, IPouCfcRoute
    {
        private PouCfcArgument source;
        private List<PouCfcRouteTarget> targets;
        private int savedindex;
        #region PouCfcRoute Constructors
        /// <summary>
        /// A null source is allowed and passes a null chart to the base constructor.
        /// </summary>
        public PouCfcRoute(PouCfcArgument _source) : base(_source?.Cfc, Enum_PouCfcObject.Route) {
            this.source = _source;
            this.targets = new List<PouCfcRouteTarget>();
            // Stays -1 until a caller assigns SavedIndex; nothing else in this class changes it.
            this.savedindex = -1;
        }
        #endregion
        #region IPouCfcRoute Members
        public PouCfcArgument Source { get { return this.source; } set { this.source = value; } }
        IPouCfcArgument IPouCfcRoute.Source { get { return this.Source; } }
        /// <summary>
        /// The live list is exposed, so callers add and remove targets directly. Count and the
        /// indexer read the same list, and the indexer returns null when out of range.
        /// </summary>
        public List<PouCfcRouteTarget> Targets { get { return this.targets; } }
        public int SavedIndex { get { return this.savedindex; } set { this.savedindex = value; } }
        #endregion
        #region IQList<IPouCfcRouteTarget> Members
        public int Count { get { return this.targets.Count(); } }
        public IPouCfcRouteTarget this[int id] { get { if (id < 0 || id >= this.Count) return null; return this.targets[id]; } }
        #endregion
        #region PouCfcObject Members
        public override FileHeaderTypes GetHeaderType()
        {
            return FileHeaderTypes.CodeSys_CfcRoute;
        }
        public override void Save(FileHeader_CodeSys_CfcObject _hd)
        {
            base.Save(_hd);
            if (!(_hd is FileHeader_CodeSys_CfcRoute))
                return;
            var _cast = (FileHeader_CodeSys_CfcRoute)_hd;
            var _targets = targets.Select(_target => _target.LocateFileHeader()).ToArray();
            _cast.dwTargetsCount = _targets.Length;
            _cast.lpTargets = _targets.FirstOrDefault()?.LPHeader ?? -1;
            for (int l = 0; l < _targets.Length; l++) {
                var _h = (FileHeader_CodeSys_CfcRouteTarget)_targets[l].Header;
                this.targets[l].Save(_h);
            }
        }
        public override void Load(FileHeader_CodeSys_CfcObject _hd)
        {
            base.Load(_hd);
            if (!(_hd is FileHeader_CodeSys_CfcRoute))
                return;
            var _cast = (FileHeader_CodeSys_CfcRoute)_hd;
            var hd = _cast.lpTargets;
            this.targets.Clear();
            for (int l = 0; l < _cast.dwTargetsCount; l++) {
                var _h = (FileHeader_CodeSys_CfcRouteTarget)FileFormat.GetHeader(hd, FileHeaderTypes.CodeSys_CfcRouteTarget);
                var _object = PouCfcObject.LoadFile(hd, cfc, this) as PouCfcRouteTarget;
                // Advancing by HeaderSize reads the target headers as stored back to back, in the
                // list order Save located them in.
                hd += _h.HeaderSize;
                if (_object != null)
                    this.targets.Add(_object);
            }
        }
        #endregion
    }
}
