/*
 * Builds generated code text for one IStl through writes, nested levels, conditional helpers,
 * calls, assignments and value actions. Global state sits in ICGlobalContext: bit and word
 * counters, Ctd and Stl usage arrays, constant strings and kept-false units. Per-builder stack,
 * loop and STL-related state sits in a disposable ICLocalContext that also has Reset. Compared
 * with ICsCCodeBuilder it adds stack helpers that load, combine with and or or, and step back. It
 * also adds an enable expression that can be locked, set, cleared, or written between
 * BeginWriteEnableExpr and EndWriteEnableExpr.
 */
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.Values;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Draverio.Common.Compile
{
    /// <summary>
    /// Implements both INotifyPropertyChanged and INotifyPropertyChanging, so listeners can observe
    /// a value before and after it changes.
    /// </summary>
    public interface ICCodeBuilder : IDisposable, INotifyPropertyChanged, INotifyPropertyChanging
    {
        /// <summary>
        /// Stl is settable, unlike ICsCCodeBuilder's read-only Pou, so one builder can be pointed
        /// at a different IStl.
        /// </summary>
        IStl Stl { get; set; }
        bool IsMain { get; }
        bool IsSimu { get; set; }
        ICGlobalContext Gtx { get; set; }
        ICLocalContext Ltx { get; set; }
        int Level { get; }

        void Close();

        /// <summary>
        /// Write and WriteLine have plain-text overloads next to the format forms; a call with a
        /// single string and no extra arguments binds to the plain overload, because C# prefers it
        /// over the expanded params form.
        /// </summary>
        void Write(string text);
        void Write(string format, params object[] args);
        void WriteLine(string text);
        void WriteLine(string format, params object[] args);
        void WriteLine();
        void Flush();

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

        /// <summary>
        /// Each of these stack, MStack, global, signal and enable text getters that takes an
        /// argument takes an integer delta.
        /// </summary>
        string GetStackValue(int delta);
        string GetStackMsg(int delta);
        string GetMStackValue(int delta);
        string GetGlobalBit(int delta);
        string GetGlobalWord(int delta);
        string GetSignal(int delta);
        string GetEnable();
        string GetEnable_PreviewWork();
        string GetEnable_FinishWork();
        void LockEnable(bool value);
        void UnlockEnable();
        void SetEnableExpr(string expr);
        void ClearEnableExpr();
        void BeginWriteEnableExpr();
        void EndWriteEnableExpr();
        /// <summary>
        /// Only StackLd takes an Enum_StlLogicType, passed as backlogic; StackAnd, StackOr and
        /// StackSet take just an expression, and the Back forms take nothing.
        /// </summary>
        void StackLd(string expr, Enum_StlLogicType backlogic);
        void StackAnd(string expr);
        void StackOr(string expr);
        void StackSet(string expr);
        void StackAndBack();
        void StackOrBack();
        void StackBack();
    }

    /// <summary>
    /// CtdUsed, CtdValue and StlUsed are get-only arrays, so the array reference stays fixed
    /// through this interface while its elements can still be written.
    /// </summary>
    public interface ICGlobalContext
    {
        int BitCount { get; set; }
        int BitIndex { get; set; }
        int WordCount { get; set; }
        int WordIndex { get; set; }
        bool[] CtdUsed { get; }
        int[] CtdValue { get; }
        bool[] StlUsed { get; }
        bool HasIST { get; set; }
        /// <summary>
        /// A HashSet, so adding the same string twice keeps only one entry.
        /// </summary>
        HashSet<string> ConstStrings { get; }
        /// <summary>
        /// Settable, so a context can be handed an existing List&lt;IStlUnit&gt; instance.
        /// </summary>
        List<IStlUnit> Stlkeepfalseunits { get; set; }
    }

    /// <summary>
    /// Disposable and resettable through Reset.
    /// </summary>
    public interface ICLocalContext : IDisposable
    {
        int StackCount { get; set; }
        /// <summary>
        /// Unlike in ICsCLocalContext, both indexes are settable here.
        /// </summary>
        int StackIndex { get; set; }
        /// <summary>
        /// StackLoads and StackCalcs are get-only lists, so callers change their contents in place
        /// instead of replacing the lists.
        /// </summary>
        IList<IStlUnit> StackLoads { get; }
        IList<Enum_StlLogicType> StackCalcs { get; }
        int MStackCount { get; set; }
        int MStackIndex { get; set; }
        int ForCount { get; set; }
        int ForIndex { get; set; }
        int McIndex { get; set; }
        bool HasRoute { get; set; }
        string StlValue { get; set; }
        string StlIndex { get; set; }
        string StlEnd { get; set; }
        int StlEndIndex { get; set; }
        string StlGlobal { get; set; }
        string StlDownEdge { get; set; }
        /// <summary>
        /// Externs and ExternAttachs are sets, so a repeated ILadUnitCType is stored only once.
        /// </summary>
        HashSet<ILadUnitCType> Externs { get; }
        HashSet<ILadUnitCType> ExternAttachs { get; }

        void Reset();
    }

    /// <summary>
    /// Exposes a single Enum_ICLevelContext value.
    /// </summary>
    public interface ICLevelContext
    {
        Enum_ICLevelContext E { get; }
    }

    /// <summary>
    /// The Enum_ICValueAction member is get-only, while Dat and Text are settable.
    /// </summary>
    public interface ICValueAction
    {
        Enum_ICValueAction E { get; }
        IValDataType Dat { get; set; }
        string Text { get; set; }
    }

    /// <summary>
    /// The base values 0x01 to 0x400 are single bits and can be combined with |. ElseIf is Else |
    /// If, that is 0x20 | 0x01 = 0x21, so a test of (e &amp; If) != 0 is true for both If and
    /// ElseIf. Function, ICCallParam, ICElseBlock and ICElseIfBlock share their values with Func,
    /// Call, Else and ElseIf, so a switch cannot list both names of a pair as separate cases.
    /// </summary>
    public enum Enum_ICLevelContext
    {
        None = 0x00,
        If = 0x01,
        While = 0x02,
        For = 0x04,
        Call = 0x08,
        Func = 0x10,
        Else = 0x20,
        ElseIf = Else | If,
        ICBeforeMain = 0x40,
        ICMain = 0x80,
        ICBlock = 0x100,
        ICLoop = 0x200,
        ICConversionParam = 0x400,
        // Names 025 (CodeSys POU model) uses
        Function = Func, ICCallParam = Call, ICElseBlock = Else, ICElseIfBlock = ElseIf,
    }

    /// <summary>
    /// The values run from 0 to 4 in declaration order. Assign shares Write's value 2, so the two
    /// compare equal and cannot both appear as switch cases.
    /// </summary>
    public enum Enum_ICValueAction
    {
        Read,
        ReadToCall,
        Write,
        ReadToFloatBuffer,
        WriteFromFloatBuffer,
        // The name 008 (CCaller) uses for a write
        Assign = Write,
    }
}
