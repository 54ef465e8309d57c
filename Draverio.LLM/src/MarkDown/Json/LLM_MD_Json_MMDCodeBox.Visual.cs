/*
 * Shared brushes and font that VisualSource_Initialize fills in for JSON highlighting.
 */
using System.Windows;
using System.Windows.Media;

namespace Draverio.LLM.MarkDown.Json
{
  public partial class LLM_MD_Json
  {
    public static Brush Brush_Property, Brush_Value, Brush_String;
    public static FontFamily Font_Consolas;
  }
}
