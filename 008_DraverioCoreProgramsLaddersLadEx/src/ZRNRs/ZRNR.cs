namespace Draverio.Core.Programs.Ladders.LadExs.ZRNRs
{
    public class ZRNR { public ZRNR(Draverio.Common.Programs.Ladders.ILadUnit parent){} }
}
