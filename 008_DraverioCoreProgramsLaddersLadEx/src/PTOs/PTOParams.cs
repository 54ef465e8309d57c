namespace Draverio.Core.Programs.Ladders.LadExs.PTOs
{
    public class PTOParams { }
}
