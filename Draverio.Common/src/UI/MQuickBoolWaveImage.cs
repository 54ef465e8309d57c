/*
 * Stacks three bitmap strips for the boolean waveform in a three-row grid and passes redraw and
 * transform calls on to them. Both redraw paths first check the enclosing box found on Loaded, its
 * freeze flag and its Core. After all three strips have drawn, they clear the data's modified
 * flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace Draverio.Common.UI
{
    internal class MQuickBoolWaveImage : Grid
    {
        private MQuickBoolWaveBox parent;
        private MQuickBoolWaveImageTop top;
        private MQuickBoolWaveImageBottom bottom;
        private MQuickBoolWaveImageContent content;

        public MQuickBoolWaveImage()
        {
            parent = null;
            top = new MQuickBoolWaveImageTop();
            bottom = new MQuickBoolWaveImageBottom();
            content = new MQuickBoolWaveImageContent();
            RowDefinitions.Clear();
            // Rows are 1 pixel, the remaining space, and 1 pixel. MQuickBoolWaveImageTop, whose
            // bitmap is one pixel tall, goes in the last row, MQuickBoolWaveImageBottom in the
            // first, and the content fills the middle.
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Pixel) });
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Pixel) });
            SetRow(top, 2);
            SetRow(content, 1);
            SetRow(bottom, 0);
            Children.Add(top);
            Children.Add(bottom);
            Children.Add(content);
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        public void UpdateBitmap()
        {
            if (parent == null) { return; }
            if (parent.IsFreezed == true) { return; }
            var tendency = parent.Core;
            if (tendency == null) { return; }
            top.UpdateBitmap();
            bottom.UpdateBitmap();
            content.UpdateBitmap();
            // Cleared only after all three strips have run, because
            // MQuickBoolWaveImageTop.UpdateBitmap reads this flag to decide whether to redraw.
            // Clearing it earlier would let a strip skip new data.
            tendency.IsModified = false;
        }

        public void UpdateBitmapForce()
        {
            if (parent == null) { return; }
            if (parent.IsFreezed == true) { return; }
            var tendency = parent.Core;
            if (tendency == null) { return; }
            top.UpdateBitmapForce();
            bottom.UpdateBitmapForce();
            content.UpdateBitmapForce();
            tendency.IsModified = false;
        }

        public void UpdateTransform()
        {
            // There is no freeze or data check here, so the strips remap their existing bitmaps
            // even while the box is frozen.
            top.UpdateTransform();
            bottom.UpdateTransform();
            content.UpdateTransform();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            parent = this.FindAncestor<MQuickBoolWaveBox>();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            parent = null;
        }
    }
}
