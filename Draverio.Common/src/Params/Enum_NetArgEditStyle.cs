/*
 * Five ways a network parameter can be edited, numbered 0 through 4.
 */
namespace Draverio.Common.Params
{
    public enum Enum_NetArgEditStyle
    {
        ReadOnly = 0,
        Int = 1,
        Selection = 2,
        Text = 3,
        IP = 4
    }
}
