using System.Windows;
using System.Windows.Controls;
using Draverio.Common.Programs.Ladders;
using Draverio.View.GXWorks3.Drawings;

namespace Draverio.View.GXWorks3
{
    /// <summary>
    /// The AI generation overlay of a grid ladder view: while it is shown, the rows the generator
    /// outputs (DisplayAIGenerated) are swept into view by its drawing mask. The view starts and
    /// stops it and calls Locate after every scroll.
    /// </summary>
    public partial class GXW3LadAIGen : UserControl
    {
        private Enum_LadViewAIGeneration mode = Enum_LadViewAIGeneration.New;

        public GXW3LadAIGen()
        {
            InitializeComponent();
        }

        public Enum_LadViewAIGeneration Mode => this.mode;

        public void Start(Enum_LadViewAIGeneration _mode)
        {
            this.mode = _mode;
            this.UI_DrawingMask.Clear();
            this.UI_DrawingMask.FlowVelocity = GXW3LadDrawingMask.FlowVelocity_Normal;
            this.Visibility = Visibility.Visible;
            this.Locate();
        }

        public void Stop()
        {
            this.Visibility = Visibility.Collapsed;
            this.UI_DrawingMask.Clear();
        }

        /// <summary>
        /// Stops once the mask has swept every registered row.
        /// </summary>
        public void AutoStop()
        {
            if (this.UI_DrawingMask.GetActivingChild() == null) this.Stop();
        }

        public void Locate()
        {
            this.UI_DrawingMask.Locate();
        }

        public void DisplayAIGenerated(ILadNet net, Int32Rect wnd, string comment)
        {
            this.UI_DrawingMask.DisplayAIGenerated(net, wnd, comment);
        }
    }
}
