namespace Draverio.Common.Programs.CodeSys.STs
{

    /// <summary>
    /// 语法错误
    /// </summary>
    public interface IStError
    {
        /// <summary>
        /// 错误类型
        /// </summary>
        Enum_StError E { get; }

        /// <summary>
        /// 语法错误的地方，大规模来说，要么在变量声明，要么在主体代码。
        /// </summary>
        Enum_StErrorPlace Place { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        string Message { get; set; }

        /// <summary>
        /// 语法错误的起始位置
        /// </summary>
        int Index { get; set; }

        /// <summary>
        /// 语法错误的长度
        /// </summary>
        int Length { get; set; }
    }

    /// <summary>
    /// Unexpected carries no Index and Length, while errors spanning more than one character or
    /// several elements do carry them.
    /// </summary>
    public enum Enum_StError
    {
        // 若指出错误的位置超过1个字符，如：Index、Length
        // 若指出错误不仅仅与一个语法元素有关，则包含Index、Length
        // 若指出错误与一个语法元素有关，则会在Message引用其元素名字


        /// <summary>
        /// 不可意料的字符或字符串，无法确定哪里出错，没有Index、Length
        /// </summary>
        Unexpected,

        /// <summary>
        /// 丢失语法元素：分号
        /// </summary>
        MissDivider,



        /// <summary>
        /// 多余语法元素：if
        /// </summary>
        MoreIf,

        /// <summary>
        /// 多余语法元素：then
        /// </summary>
        MoreThen,

        /// <summary>
        /// 多余语法元素：elsif
        /// </summary>
        MoreElsif,

        /// <summary>
        /// 多余语法元素：else
        /// </summary>
        MoreElse,

        /// <summary>
        /// 多余语法元素：do
        /// </summary>
        MoreDo,

        /// <summary>
        /// 多余语法元素：赋值符号
        /// </summary>
        MoreAssign,

        /// <summary>
        /// 多余语法元素：to
        /// </summary>
        MoreTo,

        /// <summary>
        /// 多余语法元素：by
        /// </summary>
        MoreBy,

        /// <summary>
        /// 多余语法元素：until
        /// </summary>
        MoreUntil,

        /// <summary>
        /// 多余语法元素：of
        /// </summary>
        MoreOf,

        /// <summary>
        /// 多余语法元素：at
        /// </summary>
        MoreAt,

        /// <summary>
        /// 多余语法元素：物理地址标志，%
        /// </summary>
        MoreAddressStart,




        /// <summary>
        /// 丢失语法元素：if
        /// </summary>
        MissIf,

        /// <summary>
        /// 丢失语法元素：then
        /// </summary>
        MissThen,

        /// <summary>
        /// 丢失语法元素：end_if
        /// </summary>
        MissEndIf,

        /// <summary>
        /// 丢失语法元素：to
        /// </summary>
        MissTo,

        /// <summary>
        /// 丢失语法元素：do
        /// </summary>
        MissDo,

        /// <summary>
        /// 丢失语法元素：赋值符号
        /// </summary>
        MissAssign,

        /// <summary>
        /// 丢失语法元素：until
        /// </summary>
        MissUntil,

        /// <summary>
        /// 丢失语法元素：of
        /// </summary>
        MissOf,

        /// <summary>
        /// 丢失语法元素：冒号
        /// </summary>
        MissColon,

        /// <summary>
        /// 丢失语法元素：子表达式
        /// </summary>
        MissSubExpr,

        /// <summary>
        /// 丢失语法元素：参数
        /// </summary>
        MissArgument,

        /// <summary>
        /// 丢失语法元素：左值
        /// </summary>
        MissLeft,

        /// <summary>
        /// 丢失语法元素：右值
        /// </summary>
        MissRight,


        /// <summary>
        /// 参数过多：调用函数过多的参数
        /// </summary>
        OverArgument,

        /// <summary>
        /// 无效的变量名
        /// </summary>
        InvalidVariable,

        /// <summary>
        /// 无效的动作
        /// </summary>
        InvalidAction,


        /// <summary>
        /// 未定义的变量
        /// </summary>
        UndefinedVariable,

        /// <summary>
        /// 不符合的数据类型
        /// </summary>
        UnsupportedDataType,



        /// <summary>
        /// 找不到成员
        /// </summary>
        CannotFoundMember,

        /// <summary>
        /// 转换失败
        /// </summary>
        CannotConvert,

        /// <summary>
        /// 无法数组成员访问
        /// </summary>
        CannotArray,

        /// <summary>
        /// 无法被调用，不是Block
        /// </summary>
        CannotCalled,

        /// <summary>
        /// 无法赋值，右值无法写入
        /// </summary>
        CannotAssign,

        /// <summary>
        /// 无法作为参数输入
        /// </summary>
        CannotArgumentInput,

        /// <summary>
        /// 无法作为参数输出
        /// </summary>
        CannotArgumentOutput,

        /// <summary>
        /// 参数重复输入
        /// </summary>
        AlreadyArgumentInput,

        /// <summary>
        /// 参数重复输出
        /// </summary>
        AlreadyArgumentOutput,
        ASSIGN_ID_INVALID,
        ASSIGN_SHOULD_BE_MORE_OPERAND,
        AT_LEAST_TWO_OPERAND,
        BEFORE_SHOULD_BE_TYPE,
        DotOperandShouldBeStructOrFB,
        NEED_INT,
        REPEATED_INIT,
        REPEATED_RETAIN,
        // Names the CodeSys StAnalyzer and StErrorChecker (025) take from 027's
        VarNameEndError,
        TypeShortMention,
        RedundantCase,
        IdentifierExpected,
    }

    /// <summary>
    /// 语法错误定位
    /// </summary>
    public enum Enum_StErrorPlace
    {
        VariableCode,
        Code,
    }

}
