/*
 * A WPF panel that hosts Visual objects such as DrawingVisuals directly, rather than through
 * UIElement children. Add and Remove keep the private list and the visual and logical trees in
 * step. The two overrides expose that list to WPF for rendering and hit-testing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Draverio.Common.DXF {
    public class DrawingPanel : Panel {
        #region Data

        private List<Visual> elements = new List<Visual>();
        protected override int VisualChildrenCount {
            get {
                return elements.Count();
            }
        }

        #endregion

        #region Interface

        /// <summary>
        /// Index order is insertion order, so visuals added later draw on top.
        /// </summary>
        protected override Visual GetVisualChild(int index) {
            return elements[index];
        }
        public void Add(Visual unit) {
            // Adding a visual already in the list does nothing, so it is never attached twice.
            if (!elements.Contains(unit)) {
                elements.Add(unit);
                AddVisualChild(unit);
                AddLogicalChild(unit);
            }
        }
        public void Remove(Visual unit) {
            // Removing a visual that is not in the list does nothing.
            if (elements.Contains(unit)) {
                elements.Remove(unit);
                RemoveVisualChild(unit);
                RemoveLogicalChild(unit);
            }
        }

        #endregion
    }
}
