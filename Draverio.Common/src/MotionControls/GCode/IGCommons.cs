/*
 * Declares the shared G-code enumerations: grammar, symbol and syntax error kinds, operators, work
 * planes, radius compensation, motion states, bolt hole patterns, action letters, control-flow
 * keywords, and absolute/relative and unit choices. Many enums add alias names equal to an
 * existing member. Two names can therefore share one numeric value and cannot both be case labels
 * in one switch.
 */
using Microsoft.Win32;
using Draverio.Common.MessageBoxs;
using Draverio.Common.MotionControls.CNCs;
using System.Windows.Media.Media3D;
using Draverio.Common.Mains.ProjTrees;

namespace Draverio.Common.MotionControls.GCode
{
  #region [Enums]
  public enum Enum_GGrammerError
  {
    /// <summary>
    /// 括弧、ブレス、ステートメント間でペアになってない。
    /// </summary>
    UnmatchedPair
  }

  public enum Enum_GSymbol
  {
    /// <summary>
    /// Undefined is 0, so a default-initialised Enum_GSymbol reads as Undefined.
    /// </summary>
    Undefined, Variable, Filename,
    UserDefinitionFunction,
    /// <summary>
    /// GVariable equals Variable, value 1, rather than adding a new kind.
    /// </summary>
    GVariable = Variable
  }

  public enum Enum_GSyntaxError
  {
    /// <summary>
    /// {{ とか }} に対して } が少ないor多い
    /// </summary>
    BraceNotClosed,
    /// <summary>
    /// <( に対して ) が足りない
    /// </summary>
    MissTriangleBrace,
    /// <summary>
    /// [( に対して ) が足りない
    /// </summary>
    MissRectangleBrace,
    /// <summary>
    /// (( に対して ) が足りない
    /// </summary>
    MissRoundBrace,
    /// <summary>
    /// '='であるべきところで、=ではない。
    /// </summary>
    MissAssignOperator,
    /// <summary>
    /// ＃や＆で始まるべき変数なのに始まってない
    /// 変数名内で使われている文字が異常
    /// </summary>
    MissVariableHeader,
    /// <summary>
    /// +で始まるべきワードが始まってない。
    /// </summary>
    MissHeadAdd,
    /// <summary>
    /// Values count upward in declaration order, so inserting a member anywhere shifts every later
    /// error value.
    /// </summary>
    MissHeadSub,
    /// <summary>
    /// 演算子のあとに数値か変数が登場すべきで、
    /// それ以外の形式
    /// </summary>
    MissLastExpression,
    /// <summary>
    /// 許されない文字が文章に登場している。
    /// </summary>
    UnexpectedChar,
    UndefinedKeyword,
    UndefinedFunction,
    UndefinedAction,
    UndefinedOperator,
    NotFloatConst,
    NotIntConst,
    NotVariable,
    NotFunctionCall,
    EmptyWord,
    EmptyExpression,
    EndOfLine,
    /// <summary>
    /// The Expected and Unmatched groups each split by what was found instead: the end, a line feed
    /// or other text.
    /// </summary>
    CharacterExpectedButEnd, CharacterExpectedButLineFeed, CharacterExpectedButOthers,
    CharacterUnmatchedButEnd, CharacterUnmatchedButLineFeed, CharacterUnmatchedButOthers,
    ExpressionExpectedButEnd, ExpressionExpectedButLineFeed, ExpressionExpectedButOthers,
    FunctionExpectedButLineFeed, IfExpectedButOthers, LineFeedExpectedButOthers,
    PreProcessorExpectedButOthers,
    UnnecessaryCharacter, UnnecessaryDecimalPoint, UnnecessaryExpression, UnnecessaryNames,
    UnnecessaryPeriod, UnnecessaryText, UnsolvedExpression
  }

  public enum Enum_GOperator
  {
    /// <summary>
    /// Invalid is 0, so AND starts at 1 and Pow ends at 15.
    /// </summary>
    Invalid,
    AND, OR, XOR, EQ, NE, GT, GE, LT, LE,    // 回路演算子
    Plus, Subtract, Multiply, Divide, Mod, Pow, // 計算演算子
    /// <summary>
    /// Each alias below reuses one of the sixteen values above; for example MINUS and Subtraction
    /// both equal Subtract, 11.
    /// </summary>
    And = AND, Or = OR, XOr = XOR,
    Equal = EQ, NotEqual = NE, GreaterThan = GT, GreaterThanOrEqual = GE, LessThan = LT, LessThanOrEqual = LE,
    Add = Plus, Subtraction = Subtract, Module = Mod, Power = Pow,
    PLUS = Plus, MINUS = Subtract, STAR = Multiply, SLASH = Divide, MOD = Mod, POW = Pow
  }

  public enum Enum_WorkPlane
  {
    XY, ZX, YZ,
    /// <summary>
    /// XZ is an alias of ZX, value 1, so both spellings name the same plane.
    /// </summary>
    XZ = ZX
  }

  public enum Enum_RadiusCompensate
  {
    /// <summary>
    /// None is 0, so compensation reads as off when the value is left at its default.
    /// </summary>
    None, Left, Right
  }

  public enum Enum_MotionState
  {
    /// <summary>
    /// Values run from Stopped 0 to Invalid 6; the aliases on the next line add no new states.
    /// </summary>
    Stopped, G0_RapidMove, G1_LinearMove, G2_ArcMove, G3_ArcMoveCCW, DrillingCycle,
    Invalid,
    RapidMove = G0_RapidMove, LinearFeed = G1_LinearMove, ArcCW = G2_ArcMove, ArcCCW = G3_ArcMoveCCW
  }

  public enum Enum_BoltHolePattern
  {
    /// <summary>
    /// None is 0, the value of an unset pattern.
    /// </summary>
    None, Circle, Arc, LineWithAngle
  }

  public enum Enum_GAction : int
  {
    /// <summary>
    /// Values count from a = 0 in the listed order, which skips o, so p is 14, z is 24, polar_len
    /// 25 and polar_angle 26.
    /// </summary>
    a, b, c, d, e, f, g, h, i, j, k, l, m, n, p, q, r, s, t, u, v, w, x, y, z,
    // polar command
    polar_len, polar_angle,
    /// <summary>
    /// G and M alias lower-case g (6) and m (12), so upper- and lower-case names compare equal.
    /// </summary>
    G = g, M = m
  }

  public enum Enum_GO : int
  {
    /// <summary>
    /// The keywords count from sub = 0 to call = 14; every alias on the following lines maps onto
    /// one of these fifteen values.
    /// </summary>
    sub, endsub, _while, endwhile, _do, repeat, endrepeat, _if, elseif, _else, endif, _break, _continue, _return, call,
    // Block pairs: sub..endsub, while..endwhile, do..while, repeat..endrepeat, if..endif.
    Begin = sub, FuncLeftChunkHead = sub, FuncRightChunkTail = endsub,
    While = _while, FuncLeftAngleHead = _while, FuncRightAngleTail = endwhile,
    Do = _do, FuncLeftBracketHead = _do,
    Repeat = repeat, InvertHead = repeat, InvertTail = endrepeat,
    /// <summary>
    /// If, IF and StartAndEndHead all equal _if (7), and ENDIF and StartAndEndTail equal endif
    /// (10).
    /// </summary>
    If = _if, IF = _if, StartAndEndHead = _if, StartAndEndTail = endif, ENDIF = endif,
    ElseIf = elseif, ELSEIF = elseif, IfHead = elseif, Else = _else, ELSE = _else,
    Exit = _break, Continue = _continue, Return = _return, Call = call, ExecuteFunction = call
  }

  public enum Enum_AbsOrRel
  {
    /// <summary>
    /// Absolute is 0, the value of an unset Enum_AbsOrRel.
    /// </summary>
    Absolute, Relative
  }

  public enum Enum_CoordinateUnit
  {
    Inch, MM,
    /// <summary>
    /// Imperial and Metric alias Inch and MM, values 0 and 1, the same order as Enum_CNCUnit's inch
    /// and mm.
    /// </summary>
    Imperial = Inch, Metric = MM
  }
  #endregion
}
