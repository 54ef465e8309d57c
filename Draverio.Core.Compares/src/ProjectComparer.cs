/*
 * Builds a side-by-side comparison of two projects, keeping one comparer object for each pair of
 * matched elements of the same kind. The constructor stores both projects and compares their Para
 * values right away. Every other comparer list starts empty and grows only through the Compare
 * overloads. Each overload builds a comparer for the pair, runs GetResults on it, and appends it
 * to the list for that kind. Callers read the results through the list properties, or through the
 * interface as sequences of the interface types.
 */
using System.Collections;
using System.Collections.Generic;
 using Draverio.Common;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.SFCs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs;
using Draverio.Common.Compares;
using Draverio.Core.Compares.Params;
using Draverio.Core.Compares.Ladders;
using Draverio.Core.Compares.FuncBlocks;
using Draverio.Core.Compares.Modbuses;
using Draverio.Common.Compares.Modbuses;
using Draverio.Common.Compares.Ladders;
using Draverio.Common.Compares.FuncBlocks;
using Draverio.Common.Compares.Params;

namespace Draverio.Core.Compares
{
	public class ProjectComparer:IProjectComparer
	{
		private IProject pro0;
		private IProject pro1;
		private List<LadComparer> lads;
		private List <SfcComparer> sfcs;
		private List <FuncBlockComparer> fbks;
		private List <ModbusComparer> modbuses;
		private List<SDOModbusComparer> sdo_modbuses;
		private ProjectParamsComparer paramscomparer;
        #region Construct
        public ProjectComparer(IProject _pro0, IProject _pro1)
        {
			pro0 = _pro0;
			pro1 = _pro1;
			lads = new List<LadComparer>();
			sfcs = new List<SfcComparer>();
			fbks = new List<FuncBlockComparer>();
			modbuses = new List<ModbusComparer>();
			sdo_modbuses = new List<SDOModbusComparer>();
			// Parameters are compared once at construction and need no Compare call, so both
			// projects must be non-null here.
			paramscomparer = new ProjectParamsComparer (pro0.Para, pro1.Para);
        }
        #endregion

        #region Propperties
        public IProject Pro0
        { get { return pro0; } }
        public IProject Pro1
        { get { return pro1; } }
        public IList<LadComparer> Lads
        { get { return lads; } }
        public IList<SfcComparer> Sfcs
        { get { return sfcs; } }
        public IList<FuncBlockComparer> Fbks
        { get { return fbks; } }
        public IList<ModbusComparer> Modbuses
        {
            get { return modbuses; } 
        }
        public IList<SDOModbusComparer> SDO_Modbuses
        { get { return sdo_modbuses; } }
        public ProjectParamsComparer ParamsComparer
        { get { return paramscomparer; } }
        #endregion

        #region Explicit Implement Properties
        /// <summary>
        /// These explicit members return the same list instances as the public properties, widened
        /// to sequences of the comparer interfaces.
        /// </summary>
        IEnumerable<ILadComparer> IProjectComparer.Lads
        { get {return Lads ; } }
        IEnumerable<ISfcComparer> IProjectComparer.Sfcs
        { get { return Sfcs; } }
        IEnumerable<IFuncBlockComparer> IProjectComparer.Fbks
        { get { return Fbks; } }
        IEnumerable<IModbusComparer> IProjectComparer.Modbuses
        { get { return this.Modbuses; } }
        IEnumerable<ISDOModbusComparer> IProjectComparer.SDO_Modbuses
        { get { return SDO_Modbuses ;} }
        IProjectParamsComparer IProjectComparer.ParamsComparer
        { get { return ParamsComparer; } }

        #endregion

        #region Methods

        /// <summary>
        /// Nothing is deduplicated, so passing the same pair twice adds two entries.
        /// </summary>
        public void Compare (ILad lad0,ILad lad1)
		{
			LadComparer _lad = new LadComparer (lad0, lad1);
			_lad.GetResults ();
			lads.Add (_lad);
		}
		public void Compare (ISfc sfc0,ISfc sfc1)
		{
			SfcComparer _sfc = new SfcComparer (sfc0, sfc1);
			_sfc.GetResults ();
			// After its own results, the SFC comparer also builds its ladder comparers, so its
			// data is complete before it is stored.
			_sfc.GetLadderComparers ();
			sfcs.Add (_sfc);
		}
		public void Compare (IFuncBlock fbk0,IFuncBlock fbk1)
		{
            // If either block is not visible, the pair is dropped silently and no entry is added.
            if (!fbk0.IsVisibled) { return; }
            if (!fbk1.IsVisibled) { return; }
            FuncBlockComparer _fbk = new FuncBlockComparer (fbk0, fbk1);
			_fbk.GetResults ();
			fbks.Add (_fbk);
		}
		public void Compare (IModbus modbus0, IModbus modbus1)
		{
			ModbusComparer _modbus = new ModbusComparer (modbus0, modbus1);
			_modbus.GetResults ();
			modbuses.Add (_modbus);
		}
		/// <summary>
		/// SDO pairs are kept in their own list, separate from plain Modbus pairs.
		/// </summary>
		public void Compare (ISDOModbus modbus0, ISDOModbus modbus1)
		{
			SDOModbusComparer _modbus = new SDOModbusComparer (modbus0, modbus1);
			_modbus.GetResults ();
			sdo_modbuses.Add (_modbus);
		}
        #endregion

	}
}
