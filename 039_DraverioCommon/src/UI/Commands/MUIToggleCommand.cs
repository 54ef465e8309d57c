namespace Draverio.Common.UI
{
    /// <summary>
    /// An on/off command (show address, full screen ...): a <see cref="MUICommand"/> that also
    /// holds a checked state, which menus and tool bars show and follow through PropertyChanged.
    /// </summary>
    public class MUIToggleCommand : MUICommand
    {
        private bool ischecked;

        public MUIToggleCommand(Enum_MUICommand _e) : base(_e)
        {
        }

        public virtual bool IsChecked
        {
            get { return ischecked; }
            set
            {
                if (ischecked == value) return;
                ischecked = value;
                IvProp(nameof(IsChecked));
            }
        }
    }
}
