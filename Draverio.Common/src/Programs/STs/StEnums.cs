/*
 * Enumerations for the ST language handling: where an error arose, which error it was, the inline
 * methods, the kind of an ST element, the control statements, the direction of a call argument and
 * the kind of program unit. Several of these enums give one value more than one name, which
 * matters whenever a value is turned back into text, since Enum.ToString may then return either
 * name.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Common.Programs.STs
{
    public enum Enum_StErrorPlace
    {
        VariableCode,
        Code,
        CompileTime,
    }
    /// <summary>
    /// Values follow declaration order from Unexpected at 0, which is also the default of an unset
    /// field; adding a member anywhere but the end renumbers every member after it.
    /// </summary>
    public enum Enum_StError
    {
        Unexpected,

        MissDivider,
        MoreIf, MoreThen, MoreElsif, MoreElse, MoreDo, MoreAssign, MoreTo, MoreBy, MoreUntil, MoreOf, MoreAt, MoreAddressStart,

        MissIf, MissThen, MissEndIf, MissTo, MissDo, MissAssign, MissUntil, MissOf, MissColon, MissSubExpr, MissArgument, MissLeft, MissRight, MissDataType,
        OverArgument,

        InvalidVariable,        //　無効な変数名
        InvalidAction,          //　無効なアクション    代入の右辺を参照する際に左辺がデータタイプだけ等

        UndefinedVariable,
        UnsupportedDataType,
        UnsupportedCall,
        CannotFoundMember,
        CannotConvert,
        CannotArray,
        CannotCalled,
        CannotAssign,
        CannotArgumentInput,
        CannotArgumentOutput,
        AlreadyArgumentInput,
        AlreadyArgumentOutput,
        LessArguments,
        MoreArguments,

        ArrayOverflow,

        CannotAsIndependentStatement,

        NoLoopToBreak,
        NoLoopToContinue,

        CannotUseLocalInInitialValue,

        STB_MustAimAnAddress,
        STB_CannotAimAnAddress,
        STB_AimedAddressInvalid,
        STB_AimedAddressOutOfRange,
        STB_LocalVariableUnsupported,
        STB_VariableGroupUnsupported,
        STB_DataTypeUnsupported,

        STB_FromLadUnit,
        STB_FromLadEx,

        ST_MustBeConstString,
        ST_SubRoutineNotExists,
        ST_FuncBlockNotExists,
        ST_ModbusNotExists,
        ST_SDOModbusNotExists,
        ST_DxfBlockNotExists,
        Null,
        HeadOut,
        IdentifierExpected,
        UnknownExpression,
        UnknownExprProhibitRelation,
        InvalidUsingExpression,
        NotAllowOperator,
        MustHaveVarInExpr,
        VarNameEndError,
        TypeShortMention,
        RedundantCase,
        LocateRepeated,
        CannotAsInlineFunctionArgument,
        LessInlineMethodArgument,
        MoreInlineMethodArgument,
        MoreParameterForVisiter,
        CannotUpOrderWithoutPointer,
        MissingOperatorUpOrderArgument,
        TooManyOperatorUpOrderArgument,
        ExpressionWithoutTypeInDataTypeArray,
        // A variable declared twice, as 030's fixes name it
        VariableRepeatedDeclaration,
    }
    public enum Enum_StInlineMethod
    {
        /// <summary>
        /// abs is 0, pow 1, get_date_time 2 and LIMIT 3.
        /// </summary>
        abs, pow,
        get_date_time,
        // 038
        LIMIT,
        /// <summary>
        /// Abs and Pow are aliases sharing the values of abs and pow, so both spellings parse to
        /// the same method.
        /// </summary>
        Abs = abs, Pow = pow,
    }
    public enum Enum_StType
    {
        Value,
        Object,
        Method,
        MethodVoid,
        CalcBlock,
        Control,
        StTypeDataType,
        StTypeRefType,
        /// <summary>
        /// Constant and Sigle share 0 with Value, and Variable shares 1 with Object; a switch may
        /// name only one member of each group.
        /// </summary>
        Constant = Value, Sigle = Value, Variable = Object,
    }
    public enum Enum_StControl
    {
        Exit,
        Continue,
        Return,
        // 038
        End,
        /// <summary>
        /// True and False take 4 and 5, after End at 3.
        /// </summary>
        True,
        False,
        /// <summary>
        /// Break is an alias of Exit, both 0.
        /// </summary>
        Break = Exit,
    }
    public enum Enum_StCallInOut
    {
        In,
        Out,
    }
    public enum Enum_StProgramType
    {
        function,
        function_block,
        type,
    }
}
