namespace Draverio.Core.Programs.Ladders.LadExs.HSCSs
{
    public class HSCS { public HSCS(Draverio.Common.Programs.Ladders.ILadUnit parent){} }
}
