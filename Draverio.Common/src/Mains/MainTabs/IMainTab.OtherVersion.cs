/*
 * Declares the main tab host. It raises selection and show, hide and close events, keeps items of
 * any type with a visible subset, and exposes the ladder, function-block and Modbus views. Grouped
 * methods manage headers, items, help navigation with back and next, print preview and floating
 * windows.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Draverio.Extensions.Interfaces;
using Draverio.Common.Mains.HelpTrees;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Printers;
using Draverio.Common.Programs.FuncBlocks;

namespace Draverio.Common.Mains.MainTabs
{
    public interface IMainTab
    {
        event DependencyPropertyChangedEventHandler SelectionChanged;
        event RoutedEventHandler ItemShowing;
        event RoutedEventHandler ItemHiding;
        event RoutedEventHandler ItemClosing;

        /// <summary>
        /// Both sequences are object-typed, so readers must check or cast each element.
        /// </summary>
        IEnumerable<object> Items { get; }
        IEnumerable<object> VisibleItems { get; }

        ILadView LadView { get; }
        IFuncBlockView FbkView { get; }
        IModbusView MbsView { get; }
        ISDOModbusView SDOMbsView { get; }

        object SelectedItem { get; set; }

        object ExecutedItem { get; set; }
        IExtension Extension { get; set; }

        void Header_Create( object item );
        void Header_Insert( int index, object item );
        void Header_Remove( object item );

        void Item_Clear();
        void Item_Add( object item );
        void Item_Remove( object item );
        /// <summary>
        /// This overload takes a predicate over items instead of a single item reference.
        /// </summary>
        void Item_Remove( Func<object, bool> assert );
        void Item_Show( object item );
        bool Item_IsShowing( object item );

        IHelpPage Help_First();
        void Help_Enter( string url );
        void Help_Back();
        void Help_Next();
        /// <summary>
        /// These queries let callers test whether Help_Back or Help_Next has somewhere to go before
        /// calling them.
        /// </summary>
        bool Help_CanBack();
        bool Help_CanNext();
        void Help_Home();
        void Help_FindStart( string url, string findtext );

        IPrinterPreviewTabItem Preview_First();
        void Preview_Print();

        void Floating_Set( object obj );
        void Floating_Hide( object obj );
        void Floating_Close( object obj );
        void Floating_CloseAll();
    }
}
