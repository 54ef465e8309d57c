/*
 * Lists remote authorization kinds; Download, with value 0, is its only member.
 */
namespace Draverio.Common.Programs.Authorizes
{
    public enum Enum_RemoteAuthorizeType
    {
        Download = 0
    }
}
