/*
 * Wraps a sort mode value so that ToString shows its localized name, looked up as
 * "Creators.SortMode.{value}".
 */
namespace Draverio.Dialogs.Creators
{
    using System.Windows;
    using System.Windows.Controls;
	
	using Draverio.Common;

    public class SortMode
    {
        private Enum_SortMode e;
        public SortMode(Enum_SortMode _e)
        {
            this.e = _e;
        }
        public override string ToString()
        {
            // Returns null when the lookup returns null.
            return (App.LS["Creators.SortMode." + e.ToString()])?.ToString();
        }
        public Enum_SortMode E { get { return e; } }
    }
}
