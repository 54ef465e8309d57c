namespace Draverio.Core.Programs.FuncBlocks
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// What the function block file builder took out of a block's code: the struct and typedef
    /// spans it wrote ahead of everything else, and the code left with those spans blanked.
    /// </summary>
    [Serializable]
    public class FuncPrehead
    {
        private readonly List<FuncPreheadBlock> items = new List<FuncPreheadBlock>();

        /// <summary>
        /// The code with each span turned into spaces, its line breaks kept.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// The spans in source order.
        /// </summary>
        public List<FuncPreheadBlock> Items => items;
    }

    /// <summary>
    /// Where one span sits: its lines in the block's code and in the generated file.
    /// </summary>
    [Serializable]
    public class FuncPreheadBlock
    {
        public int OriginLineStart { get; set; }
        public int OriginLineCount { get; set; }
        public int LineStart { get; set; }
        public int LineCount { get; set; }
    }
}
