/*
 * Picks the data template for a TECAMItem from its EditStyle, with one settable template per
 * style, so a single list can show read-only, uninitialized, integer, float and choice cells
 * differently.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draverio.Core.Programs.Ladders.LadExs.TECAMs
{
    public class TECAMInputDataSelector : DataTemplateSelector
    {
        #region データテンプレート

        public DataTemplate ReadOnly { get; set; }
        public DataTemplate NotInitialize { get; set; }
        public DataTemplate Int { get; set; }
        public DataTemplate Float { get; set; }
        public DataTemplate Selection { get; set; }

        #endregion

        public override DataTemplate SelectTemplate( object _item , DependencyObject container )
        {
            // Anything other than a TECAMItem falls back to the base selector.
            if ( !(_item is TECAMItem) ) return base.SelectTemplate( _item , container );
            var item = (TECAMItem)_item;
            switch ( item.EditStyle )
            {
                case Enum_TECAMEditStyle.ReadOnly: return ReadOnly;
                case Enum_TECAMEditStyle.NotInitialize: return NotInitialize;
                case Enum_TECAMEditStyle.Int: return Int;
                case Enum_TECAMEditStyle.Float: return Float;
                case Enum_TECAMEditStyle.Selection: return Selection;
                // An unlisted style yields null, and so does a listed style whose template was
                // never set.
                default: return null;
            }
        }
    }
}
