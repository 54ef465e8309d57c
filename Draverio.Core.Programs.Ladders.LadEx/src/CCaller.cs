/*
 * Emits a C function call for a ladder extension and provides a write action for one of its
 * parameters. Call first turns each ladder argument and its value into a C expression, then writes
 * the call. CWriteAction wraps one ladder argument and reports it as an assignment target whose
 * text is the argument's C call name.
 */
using Draverio.Common.Compile;
using Draverio.Common.Programs.Ladders;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.Programs.Ladders.LadExs
{
    /// <summary>
    /// C语言调用器。
    /// </summary>
    public class CCaller : IDisposable
    {
        #region IDisposable 成员
        public void Dispose()
        {
        }
        #endregion

        /// <summary>
        /// 调用C语言函数。
        /// </summary>
        /// <param name="cb">用于输出的代码。</param>
        /// <param name="callname">调用的函数的名称。</param>
        /// <param name="enable">使能表达式。</param>
        /// <param name="ladargs">调用的函数中的参数的列表。</param>
        /// <param name="vals">与<paramref name="ladargs"/>相应的数据值。</param>
        public void Call(ICCodeBuilder cb, string callname, string enable, IList<ILadArgVal> ladargs, IList<ILadVal> vals)
        {
            var args = new List<string>();
            for (int i = 0; i < ladargs.Count; i++)
            {
                ILadVal val = vals[i];
                ILadUnitCPara para = ladargs[i].ToCCallerPara();
                // Simulation builds read through ToCSimuRead, and other builds through
                // ToCFinalRead, each given the parameter converted from the matching ladder
                // argument.
                string arg = cb.IsSimu ? val.ToCSimuRead(para) : val.ToCFinalRead(para);
                args.Add(arg);
            }
            // The enable expression is always the first argument, so each later argument is
            // preceded by a comma.
            cb.Write("{0}({1}", callname, enable);
            for (int i = 0; i < args.Count(); i++)
            {
                cb.Write(",");
                cb.Write(args[i]);
            }
            cb.WriteLine(");");
        }
    }
    /// <summary>
    /// 梯形图扩展调用器中，用于实现函数参数值写的指令。
    /// </summary>
    class CWriteAction : ICValueAction
    {
        /// <summary>
        /// The argument whose C call name becomes Text.
        /// </summary>
        private ILadArgVal ladarg;
        /// <summary>
        /// 初始化梯形图扩展调用器中，用于实现函数参数值写的指令。
        /// </summary>
        /// <param name="_ladarg">梯形图的函数参数值。</param>
        public CWriteAction(ILadArgVal _ladarg)
        {
            ladarg = _ladarg;
        }

        /// <summary>
        /// 获取梯形图的函数参数值。
        /// </summary>
        public ILadArgVal LadArg { get { return ladarg; } }


        #region ICValueAction 成员

        public Common.Programs.Values.IValDataType Dat
        {
            // Returns null when ladarg is null, because the cast of null yields null.
            get { return ((ILadLocalVal)ladarg)?.Dat; }
            // Assignments are ignored, because the value always comes from ladarg.
            set { }
        }

        public Common.Compile.Enum_ICValueAction E
        {
            // This action always reports itself as an assignment.
            get { return Enum_ICValueAction.Assign; }
        }

        public string Text
        {
            get { return ladarg.ToCCallName(); }
            set { }
        }
        #endregion
    }
}
