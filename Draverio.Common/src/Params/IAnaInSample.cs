using System;

namespace Draverio.Common.Params
{
    /// <summary>
    /// Mode of AnalogIn channel, determine <see cref="IAnaIn.DOffset"/>
    /// </summary>
    public interface IAnaInSample
    {
        /// <summary>
        /// Position of the sample choice.
        /// </summary>
        int Index { get; }
    }
}
