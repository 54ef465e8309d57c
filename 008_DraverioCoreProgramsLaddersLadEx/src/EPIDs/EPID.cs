namespace Draverio.Core.Programs.Ladders.LadExs.EPIDs
{
    public class EPID { public EPID(Draverio.Common.Programs.Ladders.ILadUnit parent){} }
    public class EPIDItem { }
}
