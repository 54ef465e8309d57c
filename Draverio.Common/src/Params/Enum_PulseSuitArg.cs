namespace Draverio.Common.Params
{
    /// <summary>
    /// Define the point status to point status curve
    /// </summary>
    public enum Enum_PulseSuitArg
    {
        /// <summary>
        /// Curve type, T type or S type
        /// </summary>
        CurveType = 0,
        /// <summary>
        /// Velocity and acceleration settings of the curve.
        /// </summary>
        MaxinumVelocity = 1,
        StartVelocity = 2,
        EndVelocity = 3,
        IntervalAcceTime = 4,
        /// <summary>
        /// Loop count, step added per loop and wait in milliseconds of a segment.
        /// </summary>
        Loop = 5,
        AddStep = 6,
        WaitMillisec = 7
    }
}
