/*
 * Wraps a library ladder so it can be handled as a ladder. It holds the library, fixed at
 * construction, and an argument context that is attached later through its setter.
 */
using Draverio.Common;
using Draverio.Common.Mains.Monitor;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Values;
using Draverio.Core.Libraries.Ladders;

namespace Draverio.Core.DirectlyAsse.Ladders
{
    /// <summary>ラダーライブラリにラダーとして扱うための追加データを付与します。</summary>
    public class DALibLad
    {
        private LibLad lad;
        private DALibLadArgContext argctx;

        /// <summary>
        /// The argument context is not set here and stays null until ArgCtx is assigned.
        /// </summary>
        public DALibLad(LibLad _lad)
        {
            lad = _lad;
        }

        /// <summary>ライブラリです。</summary>
        public LibLad Lad { get { return lad; } }

        /// <summary>ラダーの引数特性です。</summary>
        public DALibLadArgContext ArgCtx { get { return argctx; } set { argctx = value; } }
    }
}
