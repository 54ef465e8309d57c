/*
 * Compares two projects, Pro0 and Pro1, part by part. Each Compare overload takes a matching pair
 * of ladders, SFCs, function blocks, Modbus or SDO Modbus items. The comparers for each kind are
 * exposed as sequences, beside one comparer for the project parameters.
 */
using System.Collections.Generic;
using PGs = Draverio.Common.Programs;

namespace Draverio.Common.Compares
{
    public interface IProjectComparer
    {
        IProject Pro0 { get; }
        IProject Pro1 { get; }
        IEnumerable<Ladders.ILadComparer> Lads { get; }
        IEnumerable<Ladders.ISfcComparer> Sfcs { get; }
        IEnumerable<FuncBlocks.IFuncBlockComparer> Fbks { get; }
        IEnumerable<Modbuses.IModbusComparer> Modbuses { get; }
        IEnumerable<Modbuses.ISDOModbusComparer> SDO_Modbuses { get; }
        Params.IProjectParamsComparer ParamsComparer { get; }

        void Compare(PGs.Ladders.ILad lad0, PGs.Ladders.ILad lad1);
        void Compare(PGs.SFCs.ISfc sfc0, PGs.SFCs.ISfc sfc1);
        void Compare(PGs.FuncBlocks.IFuncBlock fbk0, PGs.FuncBlocks.IFuncBlock fbk1);
        void Compare(PGs.Modbuses.IModbus modbus0, PGs.Modbuses.IModbus modbus1);
        void Compare(PGs.Modbuses.ISDOModbus modbus0, PGs.Modbuses.ISDOModbus modbus1);
    }
}
