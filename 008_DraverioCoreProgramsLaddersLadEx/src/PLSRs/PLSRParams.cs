namespace Draverio.Core.Programs.Ladders.LadExs.PLSRs
{
    public class PLSRParams { }
}
