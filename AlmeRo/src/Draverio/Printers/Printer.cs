/*
 * Builds WPF FlowDocuments for printing a project's contents. Each Print overload creates a
 * document, applies the main window's printer settings to it, and then, for every input list,
 * appends a title through PrintText followed by either a table from PrintTable or program pages
 * from a PrintOne overload. Ladder and function-block diagrams are split into page-sized
 * BlockUIContainers by following a chain of page contexts. Statement lists become paragraphs of
 * tab-aligned instruction text. Fonts come from App.FS and are copied onto text elements by
 * SetupFont.
 */
using System;
using System.Collections.Generic;
using System.Printing;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Draverio.Common;
using Draverio.Common.UI.Fonts;
using Draverio.Common.Programs;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.Values;
using Draverio.Common.Properties;
using Draverio.MarkDown.LADs;
using Draverio.MarkDown.Core;
using Draverio.MarkDown.FBDs;

namespace Draverio.Printers
{
   /// <summary>
   /// 打印机。
   /// </summary>
   public class Printer
   {
      /// <summary>
      /// 构造函数。
      /// </summary>
      public Printer()
      {

      }

      /// <summary>
      /// 打印流程表。
      /// </summary>
      /// <param name="lads"></param>
      /// <returns></returns>
      public FlowDocument Print( IEnumerable<ILad> lads )
      {
         FlowDocument rst = new FlowDocument();
         // Printer settings must be applied before the size below is taken, because the size reads
         // the document's page width, page height and padding.
         App.MW.ApplyPrinterSetting( rst );   // 应用打印机设置
         // This is the usable area inside the padding; for example, a page width of 816 with 48
         // padding on the left and right gives 720. The page contexts use this size to cut
         // diagrams into pages.
         Size size = new Size(
            rst.PageWidth - rst.PagePadding.Left - rst.PagePadding.Right,
            rst.PageHeight - rst.PagePadding.Top - rst.PagePadding.Bottom );
         foreach ( var x in lads )
         {
            // Program types other than these three produce no output.
            switch ( x.ProgType )
            {
            case Enum_ProgramType.Lad:
               {
                  // Each ladder gets a fresh context built from the same size; PrintOne clones it
                  // again before paging.
                  MMDLadPageContext ctx = new MMDLadPageContext( size, x );
                  ctx.Style = Enum_MMDLadStyle.PrinterToPage;
                  this.PrintOne( rst.Blocks, x, ctx );
               }
               break;
            case Enum_ProgramType.Stl:
               {
                  // No MMDProg is passed, so statement lists printed from here carry no
                  // instruction comments.
                  this.PrintOne( rst.Blocks, x.Stl, null );
               }
               break;
            case Enum_ProgramType.Fbd:
               {
                  MMDFbdPageContext ctx = new MMDFbdPageContext( size, x.Fbd );
                  ctx.Style = Enum_MMDFbdStyle.PrinterToPage;
                  this.PrintOne( rst.Blocks, x.Fbd, ctx );
               }
               break;
            }
         }
         return (rst);
      }

      /// <summary>
      /// 打印功能块表。
      /// </summary>
      /// <param name="fbks"></param>
      /// <returns></returns>
      public FlowDocument Print( IEnumerable<IFuncBlock> fbks )
      {
         FlowDocument doc = new FlowDocument();
         App.MW.ApplyPrinterSetting( doc );   // 应用打印机设置
         foreach ( var x in fbks )
         {
            // The heading is the resource prefix joined directly to the block name. The block's
            // source code follows as a single paragraph with default styling.
            PrintText( doc.Blocks, Resources.PrinterType_FuncBlock + x.Name );
            Paragraph para = new Paragraph( new Run() { Text = x.Code } );
            doc.Blocks.Add( para );
         }
         return (doc);
      }

      /// <summary>
      /// 打印 Modbus 表。
      /// </summary>
      /// <param name="mbss"></param>
      /// <returns></returns>
      public FlowDocument Print( IEnumerable<IModbus> mbss )
      {
         FlowDocument doc = new FlowDocument();
         App.MW.ApplyPrinterSetting( doc );   // 应用打印机设置
         Size size = new Size(
            doc.PageWidth - doc.PagePadding.Left - doc.PagePadding.Right,
            doc.PageHeight - doc.PagePadding.Top - doc.PagePadding.Bottom );

         foreach ( var mbs in mbss )
         {
            // The width is split into eight equal units: the handle-code column takes four and the
            // other four columns take one each, so together they fill the width. A width of 720
            // gives 90, 360, 90, 90, 90.
            double w = size.Width / 8;
            double[] widths = new double[] { w, w * 4, w, w, w };
            string[] titles = new string[]
            {
               Resources.Modbus_SlavePort, 
               Resources.Modbus_HandleCode,
               Resources.Modbus_SlaveRegister, 
               Resources.Modbus_SlaveCount, 
               Resources.Modbus_MasteRegister,
            };
            // There is one row per Modbus item, and each row's five cells follow the same order as
            // titles.
            string[][] items = new string[mbs.Count][];
            for ( int i = 0; i < mbs.Count; i++ )
            {
               IModbusItem x = mbs[i];
               items[i] = new string[5];
               items[i][0] = x.SlavePort.Text;
               // HandleCode is converted to text with ToString, while the other cells use their
               // Text property.
               items[i][1] = x.HandleCode.ToString();
               items[i][2] = x.SlaveAddress.Text;
               items[i][3] = x.SlaveCount.Text;
               items[i][4] = x.MasteAddress.Text;
            }
            PrintText( doc.Blocks, Resources.PrinterType_Modbus + mbs.Name );
            // Each list prints as its heading followed by its table.
            PrintTable( doc.Blocks, widths, titles, items );
         }

         return (doc);
      }

      /// <summary>
      /// 打印值元素表。
      /// </summary>
      /// <param name="vels"></param>
      /// <returns></returns>
      public FlowDocument Print( IEnumerable<IValElemList> vels )
      {
         FlowDocument doc = new FlowDocument();
         App.MW.ApplyPrinterSetting( doc );   // 应用打印机设置
         Size size = new Size(
            doc.PageWidth - doc.PagePadding.Left - doc.PagePadding.Right,
            doc.PageHeight - doc.PagePadding.Top - doc.PagePadding.Bottom );

         foreach ( var vel in vels )
         {
            // Each unit is a quarter of the width minus 2, and the comment column is two units
            // wide. For 720 this gives 178, 356, 178, a total of 712, so the table is slightly
            // narrower than the usable width.
            double w = (size.Width / 4) - 2;
            double[] widths = new double[] { w, w * 2, w };
            string[] titles = new string[]
            {
               Resources.ValElemExcel_Address, 
               Resources.ValElemExcel_Comment,
               Resources.ValElemExcel_Label, 
            };
            string[][] items = new string[vel.Count][];
            for ( int i = 0; i < vel.Count; i++ )
            {
               IValElemItem x = vel[i];
               items[i] = new string[3];
               items[i][0] = x.Address;
               items[i][1] = x.Comment;
               items[i][2] = x.Label;
            }
            PrintText( doc.Blocks, Resources.PrinterType_Elem + vel.Name );
            PrintTable( doc.Blocks, widths, titles, items );
         }

         return (doc);
      }

      /// <summary>
      /// 打印值初始化表。
      /// </summary>
      /// <param name="vils"></param>
      /// <returns></returns>
      public FlowDocument Print( IEnumerable<IValInitList> vils )
      {
         FlowDocument doc = new FlowDocument();
         App.MW.ApplyPrinterSetting( doc );   // 应用打印机设置
         Size size = new Size(
            doc.PageWidth - doc.PagePadding.Left - doc.PagePadding.Right,
            doc.PageHeight - doc.PagePadding.Top - doc.PagePadding.Bottom );

         foreach ( var vil in vils )
         {
            // Three equal columns, each 240 wide when the width is 720.
            double w = size.Width / 3;
            double[] widths = new double[] { w, w, w };
            string[] titles = new string[]
            {
               Resources.ValInitExcel_Address, 
               Resources.ValInitExcel_SetValue,
               Resources.ValInitExcel_DataType, 
            };
            string[][] items = new string[vil.Count][];
            for ( int i = 0; i < vil.Count; i++ )
            {
               IValInitItem x = vil[i];
               items[i] = new string[3];
               items[i][0] = x.Name;
               items[i][1] = x.SetValue;
               // A missing data type prints as an empty cell instead of throwing.
               items[i][2] = x.DataType?.ToString() ?? "";
            }
            PrintText( doc.Blocks, Resources.PrinterType_Init + vil.Name );
            PrintTable( doc.Blocks, widths, titles, items );
         }

         return (doc);
      }

      /// <summary>
      /// 打印监示表。
      /// </summary>
      /// <param name="vmls"></param>
      /// <returns></returns>
      public FlowDocument Print( IEnumerable<IValMoniList> vmls )
      {
         FlowDocument doc = new FlowDocument();
         App.MW.ApplyPrinterSetting( doc );   // 应用打印机设置
         Size size = new Size(
            doc.PageWidth - doc.PagePadding.Left - doc.PagePadding.Right,
            doc.PageHeight - doc.PagePadding.Top - doc.PagePadding.Bottom );

         foreach ( var vml in vmls )
         {
            double w = size.Width / 3;
            double[] widths = new double[] { w, w, w };
            string[] titles = new string[]
            {
               Resources.ValMoniExcel_Address, 
               Resources.ValMoniExcel_Value,
               Resources.ValMoniExcel_DataType, 
            };
            string[][] items = new string[vml.Count][];
            for ( int i = 0; i < vml.Count; i++ )
            {
               IValMoniItem x = vml[i];
               items[i] = new string[3];
               items[i][0] = x.Name;
               items[i][1] = x.ShowValue;
               items[i][2] = x.DataType?.ToString() ?? "";
            }
            PrintText( doc.Blocks, Resources.PrinterType_Moni + vml.Name );
            PrintTable( doc.Blocks, widths, titles, items );
         }

         return (doc);
      }

      /// <summary>
      /// 打印路径表。
      /// </summary>
      /// <param name="paths"></param>
      /// <returns></returns>
      public FlowDocument Print( IEnumerable<IValPathItem> paths )
      {
         FlowDocument doc = new FlowDocument();
         App.MW.ApplyPrinterSetting( doc );   // 应用打印机设置

         return (doc);
      }

      /// <summary>
      /// 打印一个梯形图。
      /// </summary>
      /// <param name="colle"></param>
      /// <param name="lad"></param>
      /// <param name="pagectx"></param>
      public void PrintOne( BlockCollection colle, ILad lad, MMDLadPageContext pagectx )
      {
         // Cloning leaves the caller's context untouched, because the loop below replaces pagectx
         // as it moves from page to page. A null pagectx throws at this call.
         pagectx = pagectx.Clone();
         // Cached view sizes for the chosen style are reset before any page is laid out.
         MMDLadView.InvalidateWidthAndHeight( pagectx.Style );
         while ( pagectx != null )
         {
            // Print returns the context for the next page, or null after the last page, which ends
            // the loop. The view created below is bound to the current context, not to the
            // returned one.
            MMDLadPageContext ctx = pagectx.Print( );
            BlockUIContainer con = new BlockUIContainer( new MMDLadView()
            {
               Lad = lad,
               PageContext = pagectx,
               HorizontalAlignment = HorizontalAlignment.Left,
            } );
            // Each page block gets small top, right and bottom margins and no left margin.
            con.Margin = new Thickness( 0, 2, 2, 2 );
            colle.Add( con );
            pagectx = ctx;
         }
      }

      /// <summary>
      /// 打印一个语句表。
      /// </summary>
      /// <param name="colle"></param>
      /// <param name="stl"></param>
      /// <param name="prog"></param>
      public void PrintOne( BlockCollection colle, IStl stl, MMDProg prog )
      {
         Section section = new Section();
         section.Margin = new Thickness( 0, 2, 2, 2 );
         // Networks are read by the same index as prog.Nets, so a non-null prog needs at least as
         // many nets, and as many items per net, as the statement list.
         for ( int i = 0; i < stl.Count; i++ )
         {
            IStlNet net = stl[i];
            // When prog is null, pnet and pinst stay null and no comment runs are added.
            MMDProgNet pnet = prog?.Nets[i];
            Paragraph ppnet = new Paragraph( new Run(
               string.Format( Resources.Printer_Network, net.ID ) ) );
            ppnet.Margin = new Thickness( 0, 2, 2, 2 );
            section.Blocks.Add( ppnet );
            for ( int j = 0; j < net.Count; j++ )
            {
               IStlUnit unit = net[j];
               MMDProgInst pinst = pnet?.Items[j];
               Paragraph pinstrow = new Paragraph();
               pinstrow.Margin = new Thickness( 24, 2, 0, 0 );
               pinstrow.FontFamily = new FontFamily("Consolas");
               section.Blocks.Add( pinstrow );
               // Each row has Count + 1 cells: cell 0 holds the instruction name and cells 1 to
               // Count hold its operands. A null unit still gets one empty cell.
               for ( int k = 0; k < (unit?.Count ?? 0) + 1; k++ )
               {
                  string txt = string.Empty;
                  // Units of type INV print as empty cells but still receive tab padding.
                  if ( unit != null &&
                     unit.Type.E != Enum_IStlUnitType.INV )
                  {
                     if ( k == 0 )
                     {
                        txt = unit.Type.Name;
                     }
                     else
                     {
                        // A null operand prints as empty text.
                        txt = unit[k - 1]?.Text ?? string.Empty;
                     }
                  }
                  // 通过 ascii 来计算制表符
                  int asclen = txt.ToAscii().Length;
                  // This pads each cell toward a 16-column field on 8-wide tab stops. Lengths 0–7
                  // give (15 - len) / 8 + 1 = 2 tabs, lengths 8–15 give 1 tab, and longer text,
                  // where the division drops to zero or below, still gets the minimum of 1. For
                  // example, length 3 gives 12 / 8 + 1 = 2.
                  txt += new string( '\t', Math.Max( 1, (16 - asclen - 1) / 8 + 1 ) );
                  Run inlinerun = new Run( txt );
                  pinstrow.Inlines.Add( inlinerun );
               }
               // The comment follows all the cells on the same row. It is prefixed with "//" and
               // drawn in green with its own font family.
               if ( !string.IsNullOrEmpty( pinst?.Comment ) )
               {
                  Run inlinerun = new Run();
                  inlinerun.Text = string.Format( "// {0}", pinst.Comment );
                  inlinerun.Foreground = new SolidColorBrush((Color)(ColorConverter.ConvertFromString( "Green" ) ));
                  inlinerun.FontFamily = new FontFamily("微软雅黑");
                  pinstrow.Inlines.Add( inlinerun );
               }
            }
         }
         colle.Add( section );
      }

      /// <summary>
      /// 打印一个功能块图。
      /// </summary>
      /// <param name="colle"></param>
      /// <param name="fbd"></param>
      /// <param name="pagectx"></param>
      public void PrintOne( BlockCollection colle, IFbd fbd, MMDFbdPageContext pagectx )
      {
         // This uses the same paging scheme as the ladder overload, with the FBD context and view;
         // a null pagectx throws here as well.
         pagectx = pagectx.Clone();
         MMDFbdView.InvalidateWidthAndHeight( pagectx.Style );
         while ( pagectx != null )
         {
            MMDFbdPageContext ctx = pagectx.Print();
            BlockUIContainer con = new BlockUIContainer( new MMDFbdView()
            {
               Fbd = fbd,
               PageContext = pagectx,
               HorizontalAlignment = HorizontalAlignment.Left,
            } );
            con.Margin = new Thickness( 0, 2, 2, 2 );
            colle.Add( con );
            pagectx = ctx;
         }
      }

      /// <summary>
      /// 打印一段文本。
      /// </summary>
      /// <param name="colle"></param>
      /// <param name="text"></param>
      /// <param name="level"></param>
      public void PrintText( BlockCollection colle, string text, int level = 0 )
      {
         // Level 0 uses the largest heading font (PrintTitle0), and levels 1 and 2 step down. Any other
         // level, negative ones included, uses PrintText. The font is set on the paragraph and the run
         // inherits it.
         FontUnit fu = null;
         Paragraph para = new Paragraph();
         Run run = new Run();
         switch ( level )
         {
         case 0:
            fu = App.FS[Enum_FontUsage.PrintTitle0, Enum_FontStatus.Default];
            break;
         case 1:
            fu = App.FS[Enum_FontUsage.PrintTitle1, Enum_FontStatus.Default];
            break;
         case 2:
            fu = App.FS[Enum_FontUsage.PrintTitle2, Enum_FontStatus.Default];
            break;
         default:
            fu = App.FS[Enum_FontUsage.PrintText, Enum_FontStatus.Default];
            break;
         }
         this.SetupFont( para, fu );
         run.Text = text;
         para.Inlines.Add( run );
         colle.Add( para );
      }

      /// <summary>
      /// 打印一个表格。
      /// </summary>
      /// <param name="colle"></param>
      /// <param name="widths"></param>
      /// <param name="titles"></param>
      /// <param name="items"></param>
      public void PrintTable( BlockCollection colle, double[] widths, string[] titles, string[][] items )
      {
         // Builds one header row group and one content row group. The column count and the header
         // cells come from widths, so titles needs at least widths.Length entries, while each
         // content row may have any number of cells.
         Table table = new Table();
         TableRowGroup trgTitle = new TableRowGroup();
         TableRowGroup trgContent = new TableRowGroup();
         TableRow trTitle = new TableRow();
         List<TableCell> lastCells = new List<TableCell>();
         List<TableCell> nextCells = new List<TableCell>();
         // All table text uses the PrintText font, set once on the table. The caption and content
         // colours set on each cell below override the table's foreground and background.
         FontUnit fu = App.FS[Enum_FontUsage.PrintText, Enum_FontStatus.Default];
         bool isfirst = true;
         table.Margin = new Thickness( 4, 8, 4, 8 );
         table.CellSpacing = 0;
         table.RowGroups.Add( trgTitle );
         table.RowGroups.Add( trgContent );
         trgTitle.Rows.Add( trTitle );
         this.SetupFont( table, fu );
         colle.Add( table );
         for ( int i = 0; i < widths.Length; i++ )
         {
            TableColumn tableColumn = new TableColumn();
            tableColumn.Width = new GridLength( widths[i], GridUnitType.Pixel );
            table.Columns.Add( tableColumn );

            Paragraph para = new Paragraph();
            TableCell tableCell = new TableCell( para );
            Run run = new Run();
            run.Text = titles[i];
            para.Margin = new Thickness( 4, 2, 4, 2 );
            para.Inlines.Add( run );
            tableCell.BorderBrush = MMDTable.BorderBrush_Caption;
            tableCell.BorderThickness = new Thickness( 1.5 );
            tableCell.Background = MMDTable.Background_Caption;
            tableCell.Foreground = MMDTable.Foreground_Caption;
            // Only the first header cell keeps its left border. Later cells drop it, so adjacent
            // cells share one 1.5 line instead of drawing two.
            if ( !isfirst )
            {
               tableCell.BorderThickness = new Thickness( 0, 1.5, 1.5, 1.5 );
            }
            tableCell.TextAlignment = TextAlignment.Left;
            trTitle.Cells.Add( tableCell );
            isfirst = false;
         }
         for ( int i = 0; i < items.Length; i++ )
         {
            string[] its = items[i];
            TableRow trContent = new TableRow();
            trgContent.Rows.Add( trContent );
            // isfirst is reset for every row, so each row's first cell gets the left border.
            isfirst = true;
            nextCells.Clear();
            for ( int j = 0; j < its.Length; j++ )
            {
               Paragraph para = new Paragraph();
               TableCell tableCell = new TableCell( para );
               Run run = new Run();
               run.Text = its[j];
               para.Margin = new Thickness( 4, 2, 4, 2 );
               para.Inlines.Add( run );
               tableCell.BorderBrush = MMDTable.BorderBrush_Caption;
               // Content cells have no top border, because the bottom border of the header or of
               // the previous row already draws that line.
               tableCell.BorderThickness = new Thickness( 1.5, 0, 1.5, 1.5 );
               if ( !isfirst )
               {
                  tableCell.BorderThickness = new Thickness( 0, 0, 1.5, 1.5 );
               }
               // Even row indexes (0, 2, …) use the Content0 colours and odd indexes use Content1,
               // which gives alternating stripes.
               if ( ( i & 1 ) == 0 )
               {
                  tableCell.Background = MMDTable.Background_Content0;
                  tableCell.Foreground = MMDTable.Foreground_Content0;
               }
               else
               {
                  tableCell.Background = MMDTable.Background_Content1;
                  tableCell.Foreground = MMDTable.Foreground_Content1;
               }
               tableCell.TextAlignment = TextAlignment.Left;
               trContent.Cells.Add( tableCell );
               nextCells.Add( tableCell );
               isfirst = false;
            }
            List<TableCell> tmpCells = lastCells;
            lastCells = nextCells;
            nextCells = tmpCells;
         }
      }

      /// <summary>
      /// 设置字体。
      /// </summary>
      /// <param name="te"></param>
      /// <param name="fu"></param>
      protected void SetupFont( TextElement te, FontUnit fu )
      {
         // Every attribute of the font unit is copied onto the element, so fu must not be null.
         te.FontFamily = fu.Family;
         te.FontSize = fu.FontSize;
         te.FontWeight = fu.Weight;
         te.FontStretch = fu.Stretch;
         te.FontStyle = fu.Style;
         te.Foreground = fu.Foreground;
         te.Background = fu.Background;
      }
   }
}
