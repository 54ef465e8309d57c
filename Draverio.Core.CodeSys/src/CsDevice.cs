/*
 * Declares an empty device type that implements ICsDevice with no members of its own.
 */
using Draverio.Common.Programs.CodeSys;

namespace Draverio.Core.CodeSys
{
    public class CsDevice : ICsDevice
    {
    }
}
