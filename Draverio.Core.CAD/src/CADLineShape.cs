/*
 * Names the available line shapes; Continous is the only member.
 */
namespace Draverio.Core.CAD
{
    public enum CADLineShape
    {
        Continous
    }
}
