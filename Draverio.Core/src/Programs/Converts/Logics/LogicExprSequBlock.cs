/*
 * Holds one expression with a start..end child range plus four adjustable layout values: an input
 * end that begins equal to end, and an input y shift, input width and output y shift that begin at
 * zero.
 */
namespace Draverio.Core.Programs.Converts.Logics
{
    using Draverio.Common.Programs.Converts.Logics;

    public class LogicExprSequBlock
    {
        #region Property

        private ILogicExpr expr = null;
        private int start = 0;
        private int end = 0;
        private int inputend = 0;
        private int inputmovey = 0;
        private int inputwidth = 0;
        private int outputmovey = 0;

        /// <summary>
        /// Expr, Start and End are fixed after construction; only the input and output values can
        /// change later.
        /// </summary>
        public LogicExprSequBlock(ILogicExpr _expr, int _start, int _end)
        {
            expr = _expr;
            start = _start;
            end = _end;
            inputend = _end;
            inputmovey = 0;
            outputmovey = 0;
            inputwidth = 0;
        }

        #endregion

        #region Get

        public ILogicExpr Expr { get { return expr; } }
        public int Start { get { return start; } }
        public int End { get { return end; } }
        public int InputEnd { get { return inputend; } set { inputend = value; } }
        public int InputMoveY { get { return inputmovey; } set { inputmovey = value; } }
        public int InputWidth { get { return inputwidth; } set { inputwidth = value; } }
        public int OutputMoveY { get { return outputmovey; } set { outputmovey = value; } }

        #endregion

    }
}
