/*
 * The main tabbed area, offering events for selection and for showing, hiding and closing items,
 * the item lists and typed views, and groups of calls named by prefix for headers, items, help
 * navigation, print preview and floating panels. Items are typed as object, so any content can be
 * added, shown or removed.
 */
using Draverio.Common.Collection;
using Draverio.Common.LLM.Gens;
using Draverio.Common.Mains.HelpTrees;
using Draverio.Common.Printers;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.Modbuses;
using Draverio.Extensions.Interfaces;
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Windows;
using Itm = System.Windows.Controls.Primitives;

namespace Draverio.Common.Mains.MainTabs
  {
  public interface IMainTab
    {
    /// <summary>
    /// Uses WPF's DependencyPropertyChangedEventHandler, so handlers receive the old and new values
    /// in DependencyPropertyChangedEventArgs.
    /// </summary>
    event DependencyPropertyChangedEventHandler SelectionChanged;
    event RoutedEventHandler ItemShowing;
    event RoutedEventHandler ItemHiding;
    event RoutedEventHandler ItemClosing;

    IEnumerable<object> Items { get; }
    IEnumerable<object> VisibleItems { get; }

    ILadView LadView { get; }
    IFuncBlockView FbkView { get; }
    IModbusView MbsView { get; }
    ISDOModbusView SDOMbsView { get; }
    // 这个LLM的对话框
    ILLM_ChatsBox ChatsBox { get; }

    object SelectedItem { get; set; }
    object ExecutedItem { get; set; }
    IExtension Extension { get; set; }
    bool AI_ActivityChecking { get; set; }

    void Header_Create(object item);
    void Header_Insert(int index, object item);
    void Header_Remove(object item);

    void Item_Clear();
    void Item_Add(object item);
    void Item_Remove(object item);
    /// <summary>
    /// Takes a predicate instead of an item, so the caller chooses items by a test rather than by
    /// reference.
    /// </summary>
    void Item_Remove(Func<object, bool> assert);

    void Item_Show(object item);
    bool Item_IsShowing(object item);

    IHelpPage Help_First();

    void Help_Enter(string url);

    void Help_Back();
    void Help_Next();
    /// <summary>
    /// Paired with Help_Back and Help_Next, so a caller can test before moving through help
    /// history.
    /// </summary>
    bool Help_CanBack();
    bool Help_CanNext();
    void Help_Home();

    void Help_FindStart(string url, string findtext);

    IPrinterPreviewTabItem Preview_First();

    void Preview_Print();

    void Floating_Set(object obj);
    void Floating_Hide(object obj);
    void Floating_Close(object obj);
    void Floating_CloseAll();
    }
  }
