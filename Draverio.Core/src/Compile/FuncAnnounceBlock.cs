/*
 * Records where one function's forward declaration sits in the generated C code: WriteHead sets
 * LineStart to the output line before the prototype and LineCount to the lines it used.
 */
using Draverio.Common;
using Draverio.Common.Collection;
using Draverio.Common.Converters.Objects;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Values;
using Draverio.Core.Programs.FuncBlocks;
using Draverio.Core.Programs.Ladders.LadExs;
using System;

namespace Draverio.Core.Compile
{
    public class FuncAnnounceBlock : IFuncAnnounceBlock
    {
        private IFunc func;

        private int linecount;
        /// <summary>
        /// -1 until assigned.
        /// </summary>
        private int linestart = -1;

        public FuncAnnounceBlock(IFunc _func)
        {
            this.func = _func;
        }
        public IFunc Func { get { return this.func; } }
        public int LineStart { get { return this.linestart; } set { this.linestart = value; } }
        public int LineCount { get { return this.linecount; } set { this.linecount = value; } }
    }
}
