/*
 * Declares an empty project settings type that implements ICsProjectSetting without members.
 */
using Draverio.Common.Programs.CodeSys;

namespace Draverio.Core.CodeSys
{
    public class CsProjectSetting : ICsProjectSetting
    {
    }
}
