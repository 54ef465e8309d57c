using Draverio.Common.Programs.CodeSys.Values;
using System.ComponentModel;

namespace Draverio.Common.Programs.CodeSys.STs
{

    public interface IStOper : IStObject, INotifyPropertyChanged
    {
        Enum_StOper E { get; }

        string ToCOper();

        /// <summary>
        /// The datatype overload lets the same ST operator map to a different C operator for each
        /// type.
        /// </summary>
        string ToCOper(ICsDataType datatype);

    }

    public enum Enum_StOper
    {

        None,

        // 调用
        /// <summary>
        /// 函数调用::方式二
        /// </summary>
        Call,

        /// <summary>
        /// 函数调用::IStCallInOut-In
        /// </summary>
        CallInput,

        /// <summary>
        /// 函数调用::IStCallInOut-Out
        /// </summary>
        CallOutput,

        // 二元符号

        /// <summary>
        /// 加
        /// </summary>
        Add,

        /// <summary>
        /// 减
        /// </summary>
        Sub,

        /// <summary>
        /// 乘
        /// </summary>
        Mul,

        /// <summary>
        /// 除
        /// </summary>
        Div,

        /// <summary>
        /// 模
        /// </summary>
        Mod,

        /// <summary>
        /// 负数 :: 仅在ST层面上有负数
        /// </summary>
        Neg,

        /// <summary>
        /// 判断非 :: 仅在ST层面上有
        /// </summary>
        Not,

        /// <summary>
        /// 按位与
        /// </summary>
        And,

        /// <summary>
        /// 快速与
        /// </summary>
        And_Then,

        /// <summary>
        /// 按位或
        /// </summary>
        Or,

        /// <summary>
        /// 快速或
        /// </summary>
        Or_Else,

        /// <summary>
        /// 排斥或
        /// </summary>
        Xor,

        /// <summary>
        /// 判断等于
        /// </summary>
        Eq,

        /// <summary>
        /// 判断不等于
        /// </summary>
        Ne,

        /// <summary>
        /// 判断大于
        /// </summary>
        Gt,

        /// <summary>
        /// 判断小于
        /// </summary>
        Lt,

        /// <summary>
        /// 判断大于等于
        /// </summary>
        Ge,

        /// <summary>
        /// 判断小于等于
        /// </summary>
        Le,

        /// <summary>
        /// 赋值
        /// </summary>
        Assign,


        /// <summary>
        /// 取地址 :: 仅在ST层面上有
        /// </summary>
        Address,

        /// <summary>
        /// 实例 :: 仅在ST层面上有
        /// </summary>
        Instance,

        /// <summary>
        /// 数组元素成员 :: 仅在ST层面上有
        /// </summary>
        MemberOfArray,

        /// <summary>
        /// 结构体或函数块成员
        /// </summary>
        Member,

        /// <summary>
        /// 左移
        /// </summary>
        Shl,

        /// <summary>
        /// 右移
        /// </summary>
        Shr,

        /// <summary>
        /// 循环左移
        /// </summary>
        Rol,

        /// <summary>
        /// 循环右移
        /// </summary>
        Ror,


        /// <summary>
        /// 选择 :: 可用于存储结构体
        /// </summary>
        Sel,

        /// <summary>
        /// 仅在ST层面上有
        /// </summary>
        Min,

        /// <summary>
        /// 仅在ST层面上有
        /// </summary>
        Max,

        /// <summary>
        /// 仅在ST层面上有
        /// </summary>
        Limit,

        /// <summary>
        /// 多路选择::IStCase专用
        /// </summary>
        Mux,
        POSITIVE,
        Deref1,
        POINTER_OF,
        MOVE,
        CONCLUSION,
        TypeConvertTo,
        UNDEFINED,
        BracketLeft,
        BracketRight,
        BracketSmall,
        BracketMiddle,
        BracketLarge,
        // Operators the CodeSys StAnalyzer and StErrorChecker (025) take from 027's
        EqualsRef,
        NotEqualsRef,
        Tilda,
        Pow,
        AssignPow,
        AssignLeft,
        AssignRight,
        AssignMod,
        Today,
        Next,
        SetTo,
        Append,
        Range,
        // Names 025 (CodeSys POU model) uses
        NONE = None, Function = Call,
        ADDITION = Add, Add01 = Add, SUBSTRACTION = Sub, Minus0 = Sub, MULTIPLICATION = Mul, Multiply = Mul, DIVISION = Div, Divide = Div, MODULO = Mod, Modulo = Mod,
        NEGTIVE = Neg, Neg1 = Neg, NOT = Not, AND = And, STAnd = And, AndThen = And_Then, OR = Or, OrElse = Or_Else, XOR = Xor,
        EQUAL = Eq, Equal = Eq, NOT_EQUAL = Ne, NotEqual = Ne, GREATER = Gt, GreaterThen = Gt, LESS = Lt, LessThen = Lt,
        GREATER_OR_EQUAL = Ge, GreaterThenOrEqual = Ge, LESS_OR_EQUAL = Le, LessThenOrEqual = Le,
        ASSIGN = Assign, ADDRESS = Address, ADDRESS_OF = Address, Addr1 = Address, ACCESS_BY_INDEX = MemberOfArray, ACCESS_COM_STRUCT = Member,
        SHL = Shl, SHR = Shr, ROL = Rol, ROR = Ror, SEL = Sel, MIN = Min, MAX = Max, LIMIT = Limit, MUX = Mux,
        Minus = Sub, BoolNot = Not, Equ = Eq, EqualsValue = Eq, NtEqu = Ne, NotEqualsValue = Ne,
        Gre = Gt, BigThan = Gt, Lss = Lt, GrE = Ge, BigEquals = Ge, LsE = Le,
        AssignValue = Assign, AssignIn = CallInput, AssignOut = CallOutput, Ref = Member,
        Left = Shl, Right = Shr, Deref = Deref1, Pointer = Deref1, Across = Range,
    }

}
