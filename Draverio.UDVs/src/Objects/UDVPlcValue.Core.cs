using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.Ladders;
using Draverio.Core.Programs.Planes;
using System;

namespace Draverio.UDVs.Objects
{
    /// <summary>
    /// The ladder values of register values: a value outside any ladder unit (030's PlaneSystem
    /// makes it), of one of the kinds below.
    /// </summary>
    public abstract partial class UDVPlcValue
    {
        /// <summary>
        /// Makes the register kinds of the open PLC project (each data type on the registers that
        /// hold it); a second call keeps the kinds made.
        /// </summary>
        public static void InstallPlcValType()
        {
            if (PlcValType_Bool != null) return;
            PlcValType_Bool = NewPlcValType(Enum_IValDataType.BOOL, LadValType.Bools);
            PlcValType_Short = NewPlcValType(Enum_IValDataType.WORD, LadValType.Words);
            PlcValType_Int = NewPlcValType(Enum_IValDataType.DWORD, LadValType.DWords);
            PlcValType_UnsignedShort = NewPlcValType(Enum_IValDataType.UWORD, LadValType.Words);
            PlcValType_UnsignedInt = NewPlcValType(Enum_IValDataType.UDWORD, LadValType.DWords);
            PlcValType_BcdShort = NewPlcValType(Enum_IValDataType.BCD, LadValType.Words);
            PlcValType_BcdInt = NewPlcValType(Enum_IValDataType.DBCD, LadValType.DWords);
            PlcValType_Float = NewPlcValType(Enum_IValDataType.FLOAT, LadValType.Floats);
        }

        /// <summary>Drops the kinds of the PLC project that closed; the next value makes them anew.</summary>
        public static void UninstallPlcValType()
        {
            PlcValType_Bool?.Dispose(); PlcValType_Bool = null;
            PlcValType_Short?.Dispose(); PlcValType_Short = null;
            PlcValType_Int?.Dispose(); PlcValType_Int = null;
            PlcValType_UnsignedShort?.Dispose(); PlcValType_UnsignedShort = null;
            PlcValType_UnsignedInt?.Dispose(); PlcValType_UnsignedInt = null;
            PlcValType_BcdShort?.Dispose(); PlcValType_BcdShort = null;
            PlcValType_BcdInt?.Dispose(); PlcValType_BcdInt = null;
            PlcValType_Float?.Dispose(); PlcValType_Float = null;
        }

        /// <summary>A kind read and written (InOut) as the data type, accepting the given register kinds.</summary>
        private static ILadValType NewPlcValType(Enum_IValDataType edata, string[] instances)
        {
            return PlaneSystem.CreateValType(Enum_ILadValType.InOut, edata, instances, "UDV", null, null, true, true);
        }

        /// <summary>The kind a value of the given type reads its register as.</summary>
        private static ILadValType PlcValTypeOf(Type valuetype)
        {
            if (valuetype == typeof(bool)) return PlcValType_Bool;
            if (valuetype == typeof(short) || valuetype == typeof(sbyte)) return PlcValType_Short;
            if (valuetype == typeof(int) || valuetype == typeof(long)) return PlcValType_Int;
            if (valuetype == typeof(uint) || valuetype == typeof(ulong)) return PlcValType_UnsignedInt;
            if (valuetype == typeof(float) || valuetype == typeof(double)) return PlcValType_Float;
            // ushort, byte, and a string kept in consecutive words.
            return PlcValType_UnsignedShort;
        }

        partial void CreatePlcValue(Type valuetype, ref ILadVal value)
        {
            InstallPlcValType();
            // A value in no ladder unit's operand list.
            value = PlaneSystem.CreateVal(PlcValTypeOf(valuetype));
        }
    }
}
