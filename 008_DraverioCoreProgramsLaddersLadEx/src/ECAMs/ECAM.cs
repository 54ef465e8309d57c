namespace Draverio.Core.Programs.Ladders.LadExs.ECAMs
{
    public class ECAM { public ECAM(Draverio.Common.Programs.Ladders.ILadUnit parent){} }
}
