/*
 * Wraps one operator kind from Enum_StOper as a tree object and turns it back into source text.
 * ToString maps the listed kinds to their keywords or symbols and falls back to the enum name for
 * any other kind, such as Call or SimpleExpression. EnumsWithPriority groups the kinds into rows
 * that share a level, and a row's index serves as its level, from MarkInit at row 0 to
 * SimpleExpression at row 12. Plus and Minus sit in separate rows, so they get different levels.
 * Not shares its row with SubExpression.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.STs;
using System.Collections.Generic;

namespace Draverio.Core.STs.Expressions
{
    /// <summary>
    /// 运算符
    /// </summary>
    public class StOper : StObject, IStOper
    {
        /// <summary>
        /// 运算符实例
        /// </summary>
        protected Enum_StOper e;

        /// <summary>
        /// 创建运算符
        /// </summary>
        /// <param name="_core"></param>
        /// <param name="_e"></param>
        public StOper(IStCore _core, Enum_StOper _e)
            : base(_core)
        {
            // The kind is fixed at construction, and E exposes it read-only.
            this.e = _e;
        }

        /// <summary>
        /// 运算符实例
        /// </summary>
        public Enum_StOper E
        {
            get { return this.e; }
        }

        /// <summary>
        /// 运算符转换成字符串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            switch (this.e)
            {
                case Enum_StOper.Not:
                    return "not";
                case Enum_StOper.And:
                    return "and";
                case Enum_StOper.AndThen:
                    return "and_then";
                case Enum_StOper.Or:
                    return "or";
                case Enum_StOper.OrElse:
                    return "or_else";
                case Enum_StOper.Xor:
                    return "xor";
                case Enum_StOper.Mod:
                    return "mod";
                // Equality prints as "==", which keeps it distinct from MarkInit's "=".
                case Enum_StOper.Eq:
                    return "==";
                case Enum_StOper.NotEq:
                    return "!=";
                case Enum_StOper.Plus:
                    return "+";
                case Enum_StOper.Minus:
                    return "-";
                case Enum_StOper.Times:
                    return "*";
                case Enum_StOper.Divide:
                    return "/";
                // SubExpression prints the same "-" as Minus, so the text alone does not tell the
                // two apart.
                case Enum_StOper.SubExpression:
                    return "-";
                case Enum_StOper.MoreOrEq:
                    return ">=";
                case Enum_StOper.LessOrEq:
                    return "<=";
                case Enum_StOper.MoreThan:
                    return ">";
                case Enum_StOper.LessThan:
                    return "<";
                // MarkInit prints a single "=".
                case Enum_StOper.MarkInit:
                    return "=";
                case Enum_StOper.AddrOf:
                    return "&";
                // Post prints "*", the same text as Times.
                case Enum_StOper.Post:
                    return "*";
                case Enum_StOper.Part:
                    return ".";
                // Any kind without a case, for example Call, prints its enum member name.
                default:
                    return this.e.ToString();
            }
        }

        /// <summary>
        /// 带优先级的运算符表
        /// </summary>
        public static readonly List<Enum_StOper[]> EnumsWithPriority = new List<Enum_StOper[]>()
        {
            new Enum_StOper[]{Enum_StOper.MarkInit},
            new Enum_StOper[]{Enum_StOper.Xor},
            new Enum_StOper[]{Enum_StOper.Or,Enum_StOper.OrElse},
            new Enum_StOper[]{Enum_StOper.And,Enum_StOper.AndThen},
            new Enum_StOper[]{Enum_StOper.Eq,Enum_StOper.NotEq,Enum_StOper.LessOrEq,Enum_StOper.MoreOrEq,Enum_StOper.LessThan,Enum_StOper.MoreThan},
            new Enum_StOper[]{Enum_StOper.Plus},
            new Enum_StOper[]{Enum_StOper.Minus},
            new Enum_StOper[]{Enum_StOper.Times,Enum_StOper.Divide},
            new Enum_StOper[]{Enum_StOper.Not,Enum_StOper.SubExpression},
            new Enum_StOper[]{Enum_StOper.Part},
            new Enum_StOper[]{Enum_StOper.Call},
            new Enum_StOper[]{Enum_StOper.Post},
            new Enum_StOper[]{Enum_StOper.SimpleExpression}
        };
    }
}
