namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs
{
    public class TECAM { public TECAM(Draverio.Common.Programs.Ladders.ILadUnit parent){} }
}
