namespace Draverio.Core.Programs.Ladders.LadExs.ATCHs
{
    public class ATCH { }
}
