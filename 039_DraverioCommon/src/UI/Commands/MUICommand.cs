namespace Draverio.Common.UI
{
    /// <summary>
    /// A plain menu, tool bar or hot key command of the program; <see cref="MCommand.Create"/>
    /// makes one for each value that is no on/off command. It runs through App.MC.
    /// </summary>
    public class MUICommand : MCommand
    {
        public MUICommand(Enum_MUICommand _e) : base(_e)
        {
        }
    }
}
