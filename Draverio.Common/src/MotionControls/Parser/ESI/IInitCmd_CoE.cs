using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections;
using System.Collections.Generic;

#pragma warning disable CS1591
namespace Draverio.Common.MotionControls.Parser.ESI
{
    /// <summary>
    /// aka InitCmd
    /// </summary>
    public interface IInitCmd_CoE : ICloneable, IDisposable
    {
        /// <summary>
        /// IB, BI and more
        /// </summary>
        IList<Transition> Transitions { get; }

        /// <summary>
        /// Object index the command writes to, together with SubIndex.
        /// </summary>
        HexDecValue Index { get; }//index in dictionary

        /// <summary>
        /// Not nullable: every init command names a sub-index.
        /// </summary>
        HexDecValue SubIndex { get; }

        /// <summary>
        /// Raw bytes written at the given transitions.
        /// </summary>
        HexData Data { get; }

        // Comment field for developer, no actual meanings.
        string Comment { get; }
    }
}
#pragma warning restore
