/*
 * Builds generated code text for one IPou through formatted writes and helpers for conditionals,
 * nested levels, calls, assignments and value actions, with the nesting depth exposed as Level.
 * Global bit and word counters sit in an ICsCGlobalContext and stack counters sit in an
 * ICsCLocalContext, and both can be swapped through Gtx and Ltx. Enter and EnterIf take an
 * Enum_ICLevelContext tag and a text, while Leave takes no arguments. The builder is disposable
 * and also offers Close.
 */
using System;
using Draverio.Common.Programs.CodeSys;

namespace Draverio.Common.Compile.CodeSys
{
    public interface ICsCCodeBuilder : IDisposable
    {
        IPou Pou { get; }
        bool IsSimu { get; set; }
        /// <summary>
        /// Gtx and Ltx are settable, so several builders can be given the same context object.
        /// </summary>
        ICsCGlobalContext Gtx { get; set; }
        ICsCLocalContext Ltx { get; set; }
        int Level { get; }

        void Close();

        void Write(string format, params object[] args);
        void WriteLine(string format, params object[] args);
        void WriteLine();

        /// <summary>
        /// Each If-suffixed method takes a leading condition string in front of the arguments of
        /// its plain form.
        /// </summary>
        void If(string cond, string stmt);
        void Enter(Enum_ICLevelContext e, string text);
        void EnterIf(string cond, Enum_ICLevelContext e, string text);
        void Leave();

        void CallPart(string name, params object[] args);
        void Call(string name, params object[] args);
        void CallIf(string cond, string name, params object[] args);

        void Set(string name, string expr);
        void SetIf(string cond, string name, string expr);

        void Action(object target, ICValueAction action);
        void ActionIf(string cond, object target, ICValueAction action);

        string GetGlobalBit(int delta);
        string GetGlobalWord(int delta);
    }

    /// <summary>
    /// Holds two count and index pairs, one for bits and one for words, and all four are settable.
    /// </summary>
    public interface ICsCGlobalContext
    {
        int BitCount { get; set; }
        int BitIndex { get; set; }
        int WordCount { get; set; }
        int WordIndex { get; set; }
    }

    /// <summary>
    /// Through this interface callers can change StackCount and MStackCount but cannot move
    /// StackIndex or MStackIndex, because the indexes have only getters.
    /// </summary>
    public interface ICsCLocalContext
    {
        int StackCount { get; set; }
        int StackIndex { get; }
        int MStackCount { get; set; }
        int MStackIndex { get; }
    }
}
