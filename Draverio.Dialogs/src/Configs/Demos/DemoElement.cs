/*
 * Row record for the demo element table: address, label and comment text.
 */
namespace Draverio.Dialogs.Configs.Demos
{
    public class DemoElement
    {
        #region DataSource

        public string Address { get; set; }
        public string Label { get; set; }
        public string Comment { get; set; }

        #endregion
    }
}
