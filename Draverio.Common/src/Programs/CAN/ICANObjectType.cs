namespace Draverio.Common.Programs.CAN
{
    /// <summary>
    /// Wrapper exposing one object type value.
    /// </summary>
    public interface ICANObjectType
    {
        Enum_CANObjectType E { get; }
    }
}
