/*
 * Declares two enums, one with two factor kinds and one naming tree node kinds such as register,
 * immediate, address base and offset, mask and shift operands, starting from None.
 */
using System;

namespace Draverio.Core.DirectlyAsse.Disassemblies.Fulls
{
    public enum Enum_DADFactor
    {
        Convert,
        Amplify,
    }
    public enum Enum_DADFullTree
    {
        None,
        Thumb,
        Register,
        Immediate,
        ImmediateConvert,
        ImmediateAmplify,
        AddressBase,
        AddressOffset,
        AddressOffsetRegister,
        Mask,
        Stcs0,
        Stcs1,
        Vectors0,
        Vectors1,
        Vectors2,
        Ite,
        OperandShiftI,
        OperandShiftA,
    }
}
