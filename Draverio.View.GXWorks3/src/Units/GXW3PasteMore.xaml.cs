/*
 * Collects the "paste more" settings and, on OK, passes the clipboard units, the operand items,
 * the copy count, the direction and the overwrite flag to the active ladder view's core, then
 * raises Yes. Setting Units rebuilds Items, so Add values edited in the dialog are lost if Units
 * is set again. Directions is fixed at construction, and Direction starts on its first entry.
 * Cancel only raises No.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;
using Draverio.Common.Dialogs;
using Draverio.Common.Programs.Ladders;

namespace Draverio.View.GXWorks3.Units
{
    /// <summary>
    /// The "paste more" dialog the program opens with the clipboard's units (MainCore
    /// GXW3PasteMore): how many copies, which way, whether they overwrite, and by how much each
    /// operand rises per copy. OK pastes them into the active grid ladder editor.
    /// </summary>
    public partial class GXW3PasteMore : UserControl, IDialog
    {
        public GXW3PasteMore()
        {
            this.Directions = new List<GXW3PasteMoreDirection>()
            {
                new GXW3PasteMoreDirection(GXW3PasteMoreDirection.Enum_Type.Y),
                new GXW3PasteMoreDirection(GXW3PasteMoreDirection.Enum_Type.X),
            };
            // Direction starts on the Y entry, which ToString shows as downward.
            this.Direction = this.Directions[0];
            InitializeComponent();
        }

        public static readonly DependencyProperty UnitsProperty = DependencyProperty.Register(
            nameof(Units), typeof(IList<ILadUnit>), typeof(GXW3PasteMore), new PropertyMetadata(null, OnPropertyChanged_Units));
        /// <summary>
        /// The units to copy. Setting them lists one item for each of their operands.
        /// </summary>
        public IList<ILadUnit> Units { get { return (IList<ILadUnit>)GetValue(UnitsProperty); } set { SetValue(UnitsProperty, value); } }
        private static void OnPropertyChanged_Units(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Each unit adds its operands 0 to Count-1 in order, and null operands are skipped.
            // For example, units with 2 and 3 operands, one of them null, give 4 items. Each item
            // starts with Add 1. A null Units gives an empty Items list.
            if (d is GXW3PasteMore s)
                s.Items = (s.Units ?? new List<ILadUnit>()).SelectMany((_unit) => Enumerable.Range(0, _unit.Count).Select((_i) => _unit[_i]))
                    .Where((_val) => _val != null).Select((_val) => new GXW3PasteMoreItem(_val)).ToList();
        }

        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(
            nameof(Items), typeof(IList<GXW3PasteMoreItem>), typeof(GXW3PasteMore), new PropertyMetadata(null));
        public IList<GXW3PasteMoreItem> Items { get { return (IList<GXW3PasteMoreItem>)GetValue(ItemsProperty); } set { SetValue(ItemsProperty, value); } }

        /// <summary>
        /// The default is 2 copies. Nothing here checks the range, so the value goes to PasteMore
        /// as it is.
        /// </summary>
        public static readonly DependencyProperty NumberProperty = DependencyProperty.Register(
            nameof(Number), typeof(int), typeof(GXW3PasteMore), new PropertyMetadata(2));
        public int Number { get { return (int)GetValue(NumberProperty); } set { SetValue(NumberProperty, value); } }

        public IList<GXW3PasteMoreDirection> Directions { get; }

        public static readonly DependencyProperty DirectionProperty = DependencyProperty.Register(
            nameof(Direction), typeof(GXW3PasteMoreDirection), typeof(GXW3PasteMore), new PropertyMetadata(null));
        public GXW3PasteMoreDirection Direction { get { return (GXW3PasteMoreDirection)GetValue(DirectionProperty); } set { SetValue(DirectionProperty, value); } }

        public static readonly DependencyProperty OverridesProperty = DependencyProperty.Register(
            nameof(Overrides), typeof(bool), typeof(GXW3PasteMore), new PropertyMetadata(false));
        public bool Overrides { get { return (bool)GetValue(OverridesProperty); } set { SetValue(OverridesProperty, value); } }

        public object Title => App.LS["Dialog.GXWorks3.PasteMore"];

        public event RoutedEventHandler Yes;
        public event RoutedEventHandler No;

        /// <summary>
        /// If the active item is not a GXW3LadView or has no Core, nothing is pasted.
        /// </summary>
        private void BN_Yes_Click(object sender, RoutedEventArgs e)
        {
            (App.GXW3LV.ActivedItem as GXW3LadView)?.Core?.PasteMore(this.Units, this.Items, this.Number, this.Direction, this.Overrides);
            // Yes is raised even when the paste was skipped.
            this.Yes?.Invoke(this, e);
        }

        private void BN_No_Click(object sender, RoutedEventArgs e)
        {
            this.No?.Invoke(this, e);
        }
    }
}
