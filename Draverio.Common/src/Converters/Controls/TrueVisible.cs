/*
 * Reuses FalseCollapsed's conversion unchanged and adds only its own ValueConversion attribute.
 */
using System.Windows.Data;

namespace Draverio.Common.Converters.Controls
{
    [ValueConversion( typeof( bool ), typeof( System.Windows.Visibility ) )]
    public class TrueVisible : FalseCollapsed
    {
    }
}
