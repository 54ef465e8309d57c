namespace Draverio.Common.Programs.FuncBlocks.Trees;

/// <summary>
/// Token kinds. The upper-case members are structured-text keywords, and the others are C
/// punctuation, literals and keywords.
/// </summary>
public enum Enum_CodeTreeFormat
{
    None = 0,
    /// <summary>
    /// The Left and Right members are the opening and closing halves of bracket pairs.
    /// </summary>
    RoundLeft,
    RoundRight,
    RectLeft,
    RectRight,
    FlowerLeft,
    FlowerRight,
    Tab ,
    Space ,
    Enter0 ,
    Enter1 ,
    Quota,
    Divider,
    Dot,
    Equal,
    Star,
    Colon,
    Plus,
    Minus,
    Divide,
    Not,
    Mod,
    Less,
    More,
    LessEqual,
    MoreEqual,
    NotEqual,
    And,
    Xor,
    Or,
    Macro,
    CommentLine,
    CommentGraphStart,
    CommentGraphEnd,
    Char,
    String,
    ConvertedChar,
    ConvertedString,
    ConvertedEnter0,
    ConvertedEnter1,
    Typedef,
    Struct,
    Static,
    Unsigned,
    If,
    For,
    While,
    Do,
    Else,
    Goto,
    Break,
    Continue,
    Return,
    PROGRAM,
    FUNCTION,
    FUNCTION_BLOCK,
    METHOD,
    END_FUNCTION,
    END_FUNCTION_BLOCK,
    END_METHOD,
    VAR,
    VAR_INPUT,
    VAR_OUTPUT,
    VAR_IN_OUT,
    VAR_GLOBAL,
    VAR_TEMP,
    VAR_STAT,
    VAR_EXTERNAL,
    VAR_INST,
    VAR_CONFIG,
    RETAIN,
    PERSISTANT,
    CONSTANT,
    END_VAR,
    AT,
    THEN,
    ELSIF,
    END_IF,
    END_WHILE,
    END_FOR,
    CASE,
    END_CASE,
    BY,
    REPEAT,
    UNTIL,
    END_REPEAT,
    ARRAY,
    OF,
    POINTER,
    TO,
    DOWNTO,
    TYPE,
    END_TYPE,
    STRUCT,
    END_STRUCT,
    CLASS,
    END_CLASS,
    ASSIGN,
    ASSIGN_OUT,
    EXIT,
    ADDRESS_START,
    Instance
     ,
    AND_THEN,
    OR_ELSE,
    /// <summary>
    /// The comma between arguments, variables and array elements
    /// </summary>
    ArgVarDivider,
    /// <summary>
    /// The pointer dereference mark (^)
    /// </summary>
    DerefOrAttr,
    /// <summary>
    /// The power operator (**)
    /// </summary>
    OperPower,
    OperSetto,
    /// <summary>
    /// The keyword that starts a POU header
    /// </summary>
    Pou,
    // Names the 027 structured-text analyzer reads for the tokens above
    EndLine = Divider,
    At = AT, LocateAt = AT, By = BY, Constant = CONSTANT, DownTo = DOWNTO, To = TO, Until = UNTIL,
    ElseIf = ELSIF, IfThen = THEN, Exit = EXIT, Retain = RETAIN, Persistent = PERSISTANT,
    PointerTo = POINTER, ArrayOf = ARRAY,
    OperAdd = Plus, OperSub = Minus, OperMul = Star, OperDiv = Divide, OperMod = Mod,
    OperAnd = And, OperOr = Or, OperXor = Xor, OperNot = Not,
    OperEq = Equal, OperNotEq = NotEqual, OperGr = More, OperLs = Less, OperNotGr = LessEqual, OperNotLe = MoreEqual,
    OperAssign = ASSIGN, OperAssignOut = ASSIGN_OUT,
    // Names the 008 C-code readers (FOLLOW, EPLSR) use
    STAR = Star, STMT = Divider,
    /// <summary>
    /// The DWORD type keyword of a table entry, and the BLMV/LMV macro that opens its value
    /// </summary>
    Type_DWord_03 = Pou + 1, BLMV_LMV,
}
