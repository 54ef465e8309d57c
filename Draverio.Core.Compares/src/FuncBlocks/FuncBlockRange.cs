/*
 * Describes a stretch of code by character start and count and by line start and count. TextRange
 * holds these four values with public setters, so code that holds a range can move or resize it in
 * place. FuncBlockRange adds the function block that the positions refer to.
 */
using Draverio.Common.Compares.FuncBlocks;
using Draverio.Common.Programs.FuncBlocks;

namespace Draverio.Core.Compares.FuncBlocks
{
    public class FuncBlockRange :
        TextRange,
        IFuncBlockRange
    {

        private IFuncBlock fbk = null;

        public FuncBlockRange(IFuncBlock _fbk, int _textstart, int _textcount, int _linestart, int _linecount) :
            base(_textstart, _textcount, _linestart, _linecount)
        {
            this.fbk = _fbk;
        }

        public IFuncBlock Fbk { get { return this.fbk; } }

    }

    /// <summary>
    /// Nothing ties the four values together or rejects negative numbers, so callers must supply
    /// consistent values.
    /// </summary>
    public abstract class TextRange
    {

        #region Fields

        private int textstart;
        private int textcount;
        private int linestart;
        private int linecount;

        #endregion

        #region Constructors

        public TextRange(int _textstart,
            int _textcount,
            int _linestart,
            int _linecount)
        {
            this.textstart = _textstart;
            this.textcount = _textcount;
            this.linestart = _linestart;
            this.linecount = _linecount;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Zero-based character index into the code, as produced by GetPosition in the comparer
        /// context.
        /// </summary>
        public int TextStart
        {
            get { return this.textstart; }
            set
            {
                this.textstart = value;
            }
        }

        public int TextCount
        {
            get { return this.textcount; }
            set
            {
                this.textcount = value;
            }
        }

        public int LineStart
        {
            get { return this.linestart; }
            set
            {
                this.linestart = value;
            }
        }

        /// <summary>
        /// Number of lines touched; an insertion point still has 1 here.
        /// </summary>
        public int LineCount
        {
            get { return this.linecount; }
            set
            {
                this.linecount = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Emptiness looks only at the text count. An insertion point from FuncBlockComparer, with
        /// text count 0 and line count 1, therefore counts as empty.
        /// </summary>
        public bool IsEmpty()
        {
            return this.textcount == 0;
        }

        #endregion

    }

}
