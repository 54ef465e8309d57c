/*
 * Declares a contract for reading and writing integer values by integer id.
 */
namespace Draverio.Common.Programs.Ladders
{
    public interface IDVIT
    {
        int GetCPara(int id);
        void SetCPara(int id, int value);
    }
}
