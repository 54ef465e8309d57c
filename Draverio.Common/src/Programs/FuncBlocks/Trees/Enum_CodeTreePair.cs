namespace Draverio.Common.Programs.FuncBlocks.Trees;

/// <summary>
/// Kinds of paired regions. The _ZONE members are structured-text blocks from an opening keyword to
/// its END keyword.
/// </summary>
public enum Enum_CodeTreePair
{
    Round = 0,
    Rect,
    Flower,
    CommentLine,
    CommentLine1,
    CommentGraph,
    Macro,
    Macro1,
    Char,
    String,
    VAR_ZONE,
    VAR_INPUT_ZONE,
    VAR_OUTPUT_ZONE,
    VAR_IN_OUT_ZONE,
    VAR_GLOBAL_ZONE,
    VAR_TEMP_ZONE,
    VAR_STAT_ZONE,
    VAR_EXTERNAL_ZONE,
    VAR_INST_ZONE,
    VAR_CONFIG_ZONE,
    IF_ZONE ,
    WHILE_ZONE,
    FOR_ZONE ,
    REPEAT_ZONE ,
    CASE_ZONE ,
    TYPE_ZONE,
    STRUCT_ZONE,
    CLASS_ZONE,
    FUNCTION_ZONE,
    FUNCTION_BLOCK_ZONE,
    METHOD_ZONE,
    VarAccess,
    VarTrans,
    PouProgram,
    TypeInterface,
    // Names the 027 structured-text analyzer reads for the pairs above
    PrioLevel0 = Round, PrioLevel1 = Rect,
    If = IF_ZONE, Case = CASE_ZONE, While = WHILE_ZONE, For = FOR_ZONE, Do = REPEAT_ZONE,
    VarLocal = VAR_ZONE, VarIn = VAR_INPUT_ZONE, VarOut = VAR_OUTPUT_ZONE, VarInOut = VAR_IN_OUT_ZONE,
    VarGlobal = VAR_GLOBAL_ZONE, VarTemp = VAR_TEMP_ZONE, VarExternal = VAR_EXTERNAL_ZONE, VarConfig = VAR_CONFIG_ZONE,
    PouFunction = FUNCTION_ZONE, PouFunctionBlock = FUNCTION_BLOCK_ZONE, TypeClass = CLASS_ZONE, TypePou = TYPE_ZONE,
    // Names the 008 C-code readers (FOLLOW, EPLSR) use
    ROUND = Round, SQUARE = Rect, BRACE = Flower, Bracket_LeftSquare = Rect, Bracket_LeftBrace = Flower,
    // Kinds the 030 code tree names: the documentation tree, and the pairs a culture supports
    // only for SCL or C++
    PAIR_TREE = TypeInterface + 1,
    OPERATORCOMPARE, OPERATORCALCULATE, OPERATORBOOL, OPERATORASSIGN, OPERATORBIT,
    WORDCLAMP, WORDSTRING, WORDCHAR,
    CCINT32, CCUINT32, CCINT64, CCUINT64, CCSINGLE, CCDOUBLE, CCBOOL, CCSTRING,
    CWSINGLECOMMENT, CWMULTICOMMENT, CWKEYWORD, CCBYTE, CCSBYTE,
}
