namespace Draverio.Common.Programs.CodeSys
{
    /// <summary>
    /// SoftwareDeviceの演算種別を表す
    /// </summary>
    public enum Enum_CsOperatorType
    {
        /// <summary>転送</summary>
        MOVE,

        /// <summary>加算</summary>
        ADD,
        /// <summary>減算</summary>
        SUB,
        /// <summary>乗算</summary>
        MUL,
        /// <summary>除算</summary>
        DIV,
        /// <summary>剰余算</summary>
        MOD,

        /// <summary>配列の添え字</summary>
        INDEXOF,
        /// <summary>サイズ</summary>
        SIZEOF,

        /// <summary>論理積</summary>
        AND,
        /// <summary>論理和</summary>
        OR,
        /// <summary>排他的論理和</summary>
        XOR,
        /// <summary>否定</summary>
        NOT,

        /// <summary>左シフト</summary>
        SHL,
        /// <summary>右シフト</summary>
        SHR,
        /// <summary>左ローテート</summary>
        ROL,
        /// <summary>右ローテート</summary>
        ROR,

        /// <summary>選択</summary>
        SEL,
        /// <summary>最大</summary>
        MAX,
        /// <summary>最小</summary>
        MIN,
        /// <summary>上下限リミット</summary>
        LIMIT,
        /// <summary>多重化</summary>
        MUX,

        /// <summary>比較（＞）</summary>
        GT,
        /// <summary>比較（＜）</summary>
        LT,
        /// <summary>比較（≦）</summary>
        LE,
        /// <summary>比較（≧）</summary>
        GE,
        /// <summary>比較（＝）</summary>
        EQ,
        /// <summary>比較（≠）</summary>
        NE,

        /// <summary>ポインタの指すアドレス</summary>
        ADR,
        /// <summary>
        /// Conversion between two elementary types, with the concrete source and target types
        /// carried by ConvertFrom and ConvertTo on the operator type.
        /// </summary>
        XXX_TO_XXX,
        /// <summary>切捨て変換</summary>
        TRUNC,
        /// <summary>
        /// Numeric functions from here on take a single operand except EXPT, which takes a base and
        /// an exponent.
        /// </summary>
        ABS,
        SQRT,
        LN,
        LOG,
        EXP,
        SIN,
        COS,
        TAN,
        ASIN,
        ACOS,
        ATAN,
        EXPT,

        /// <summary>
        /// Initialisation operator for an instance, kept apart from the arithmetic group.
        /// </summary>
        INI,

        /// <summary>
        /// Time operator, placed last among the operator kinds.
        /// </summary>
        TIME,
        OPERTYPE_CONVERSION,
        OPERTYPE_GETTIME,
        // Names 006 (CodeSys POU editor) uses
        NEG,
        CAL,
        JMP,
        JMPC,
        RET,
        CPCOMP,
        // Names 025 (CodeSys POU model) uses
        CONVERT_TO_X = XXX_TO_XXX,
    }
}
