/*
 * Serial link standards RS-232, RS-485 and RS-422, numbered 0 to 2.
 */
namespace Draverio.Common.Params
{
    public enum Enum_RS
    {
        RS_232 = 0,
        RS_485 = 1,
        RS_422 = 2
    }
}
