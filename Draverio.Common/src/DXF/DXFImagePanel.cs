namespace Draverio.Common.DXF
{
    /// <summary>
    /// The panel that shows DXFImage visuals; Scale is the zoom from model units to the screen.
    /// </summary>
    public class DXFImagePanel : DrawingPanel
    {
        public double Scale { get; set; } = 1.0;
    }
}
