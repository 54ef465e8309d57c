/*
 * Loads two cursors from .cur files embedded in this assembly once, when the type is first used,
 * and exposes them as shared read-only fields.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Draverio.Common.UI
{
    public class MCursors
    {
        public MCursors ()
        {
        }

        static MCursors ()
        {
            // A name that matches no embedded resource gives a null stream, so the cursor cannot
            // be built and first use of MCursors fails.
            Assembly currentAssembly = Assembly.GetExecutingAssembly ();

            Pen = new Cursor ( currentAssembly.GetManifestResourceStream ( "Draverio.Common.Resources.Cursor.Pen.cur" ) );
            Add=new Cursor(currentAssembly.GetManifestResourceStream("Draverio.Common.Resources.Cursor.Add.cur"));
        }

        public static readonly Cursor Pen;
        public static readonly Cursor Add;
    }
}
