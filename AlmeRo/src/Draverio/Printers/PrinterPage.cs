/*
 * Holds the print page setup (paper, margins and rotation), raises change notifications for
 * binding, and saves to or loads from an XElement. A static constructor fills a shared paper list
 * from the first print queue on the local print server. Each page takes its default paper, and any
 * paper it loads, from that list. Each margin side is exposed as its own property over a single
 * Thickness field, and the setters go through protected methods that raise the matching
 * PropertyChanged names. PrinterPaper wraps one PageMediaSize and supplies its name and size, with
 * fallbacks when the media is null.
 */
using System;
using System.Collections.Generic;
using System.Printing;
using System.Text.RegularExpressions;
using System.Windows;
using Draverio.Common;
using Draverio.Common.Printers;
using System.Linq;
using System.Xml.Linq;
using System.ComponentModel;
using Draverio.Common.Programs.Ladders;
using Draverio.Common.Programs.STLs;
using Draverio.Common.Programs.FBDs;
using Draverio.Common.Programs.FuncBlocks;
using Draverio.Common.Programs.Modbuses;
using Draverio.Common.Programs.Values;
using Draverio.MarkDown.LADs;
using Draverio.MarkDown.Core;
using Draverio.MarkDown.FBDs;
using System.Windows.Documents;
using Draverio.Common.UI.Fonts;
using Draverio.Common.Properties;

namespace Draverio.Printers
{
   /// <summary>
   /// 打印机页面。
   /// </summary>
   public class PrinterPage : IPrinterPage, INotifyPropertyChanged
   {
      /// <summary>
      /// 纸张表。
      /// </summary>
      public static readonly List<IPrinterPaper> G_PaperList = new List<IPrinterPaper>();
      /// <summary>
      /// Captures four comma-separated fields in groups 1–4. Load reads them as left, top, right,
      /// bottom, which is the order Thickness.ToString writes.
      /// </summary>
      public static readonly Regex Regex_Thickess = new Regex( @"([^,]*),([^,]*),([^,]*),([^,]*)", RegexOptions.Compiled );

      /// <summary>
      /// Runs once before the class is first used. If there is no print queue, or the query throws,
      /// the list stays as the empty initializer and the error is logged, so callers must handle an
      /// empty list.
      /// </summary>
      static PrinterPage()
      {
         try
         {
            PrintServer printServer = new PrintServer();
            // Paper sizes are taken only from the first queue returned.
            PrintQueue printQueue = printServer.GetPrintQueues().FirstOrDefault();
            if ( printQueue != null )
            {
               G_PaperList = printQueue.GetPrintCapabilities().PageMediaSizeCapability.Select(
                  media => new PrinterPaper( media ) ).Cast<IPrinterPaper>().ToList();
            }
         }
         catch ( Exception exc )
         {
            App.Log?.WriteDate( exc.Message );
            App.Log?.WriteDate( exc.StackTrace );
         }
      }

      /// <summary>
      /// 边距。
      /// </summary>
      private Thickness margin;
      /// <summary>
      /// 纸张。
      /// </summary>
      private IPrinterPaper paper;
      /// <summary>
      /// 是否旋转。
      /// </summary>
      private bool isrotate;

      /// <summary>
      /// 构造函数。
      /// </summary>
      public PrinterPage()
      {
         this.margin = new Thickness( 24 );
         // This is null when the paper list is empty.
         this.paper = PrinterPage.G_PaperList
            .FirstOrDefault<IPrinterPaper>();
         this.isrotate = false;
      }

      /// <summary>
      /// 边距。
      /// </summary>
      public Thickness Margin
      {
         get
         {
            return (this.margin);
         }
         set
         {
            // Setting the whole margin raises notifications for Margin and for all four sides,
            // since they all read the same field.
            this._SetMargin( value );
         }
      }

      /// <summary>
      /// 纸张。
      /// </summary>
      public IPrinterPaper Paper
      {
         get
         {
            return (this.paper);
         }
         set
         {
            this._SetPaper( value );
         }
      }

      /// <summary>
      /// 是否旋转。
      /// </summary>
      public bool IsRotate
      {
         get
         {
            return (this.isrotate);
         }
         set
         {
            this._SetIsRotate( value );
         }
      }

      /// <summary>
      /// 边距 - 左。
      /// </summary>
      public double MarginLeft
      {
         get
         {
            return (this.margin.Left);
         }
         set
         {
            // Thickness is a struct, so each side setter changes the field in place. The side
            // setters raise only their own side's name, not Margin.
            this._SetMarginLeft( value );
         }
      }

      /// <summary>
      /// 边距 - 右。
      /// </summary>
      public double MarginRight
      {
         get
         {
            return (this.margin.Right);
         }
         set
         {
            this._SetMarginRight( value );
         }
      }

      /// <summary>
      /// 边距 - 上。
      /// </summary>
      public double MarginTop
      {
         get
         {
            return (this.margin.Top);
         }
         set
         {
            this._SetMarginTop( value );
         }
      }

      /// <summary>
      /// 边距 - 下。
      /// </summary>
      public double MarginBottom
      {
         get
         {
            return (this.margin.Bottom);
         }
         set
         {
            this._SetMarginBottom( value );
         }
      }

      /// <summary>
      /// 纸张表。
      /// </summary>
      public IList<IPrinterPaper> PaperList
      {
         get
         {
            // Every page returns the same shared static list.
            return (PrinterPage.G_PaperList);
         }
      }

      /// <summary>
      /// 边距。
      /// </summary>
      /// <param name="value"></param>
      protected void _SetMargin( Thickness value )
      {
         this.margin = value;
         this.IvProp( "Margin" );
         this.IvProp( "MarginLeft" );
         this.IvProp( "MarginRight" );
         this.IvProp( "MarginTop" );
         this.IvProp( "MarginBottom" );
      }

      /// <summary>
      /// 纸张。
      /// </summary>
      /// <param name="value"></param>
      protected void _SetPaper( IPrinterPaper value )
      {
         this.paper = value;
         this.IvProp( "Paper" );
      }

      /// <summary>
      /// 是否旋转。
      /// </summary>
      /// <param name="value"></param>
      protected void _SetIsRotate( bool value )
      {
         this.isrotate = value;
         this.IvProp( "IsRotate" );
      }

      /// <summary>
      /// 边距 - 左。
      /// </summary>
      /// <param name="value"></param>
      protected void _SetMarginLeft( double value )
      {
         this.margin.Left = value;
         this.IvProp( "MarginLeft" );
      }

      /// <summary>
      /// 边距 - 右。
      /// </summary>
      /// <param name="value"></param>
      protected void _SetMarginRight( double value )
      {
         this.margin.Right = value;
         this.IvProp( "MarginRight" );
      }

      /// <summary>
      /// 边距 - 上。
      /// </summary>
      /// <param name="value"></param>
      protected void _SetMarginTop( double value )
      {
         this.margin.Top = value;
         this.IvProp( "MarginTop" );
      }

      /// <summary>
      /// 边距 - 下。
      /// </summary>
      /// <param name="value"></param>
      protected void _SetMarginBottom( double value )
      {
         this.margin.Bottom = value;
         this.IvProp( "MarginBottom" );
      }

      /// <summary>
      /// 保存数据。
      /// </summary>
      /// <param name="xe"></param>
      public void Save( XElement xe )
      {
         // The paper is stored by name and the margin as its ToString text, which Load parses back
         // with Regex_Thickess.
         xe.SetV( "Paper", this.Paper?.Name ?? string.Empty );
         xe.SetV( "Margin", this.Margin.ToString() );
         xe.SetB( "IsRotate", this.IsRotate );
      }

      /// <summary>
      /// 加载数据。
      /// </summary>
      /// <param name="xe"></param>
      public void Load( XElement xe )
      {
         string papername = xe.GetV( "Paper" );
         string marginstr = xe.GetV( "Margin" );
         // The paper is matched by exact name. An unknown or empty name falls back to the first
         // paper, or to null if the list is empty.
         this.Paper = this.PaperList.FirstOrDefault( _paper => _paper.Name.Equals( papername ) )
            ?? this.PaperList.FirstOrDefault();
         this.IsRotate = xe.GetB( "IsRotate" );
         // If the text does not match, the margin keeps its current value, and any side that fails
         // to parse also keeps its old value. Sides are written to the field directly, so only
         // Paper and IsRotate raise notifications during Load.
         Match match = Regex_Thickess.Match( marginstr );
         if ( match.Success )
         {
            if ( double.TryParse( match.Groups[1].Value, out double l ) )
            {
               this.margin.Left = l;
            }
            if ( double.TryParse( match.Groups[2].Value, out double t ) )
            {
               this.margin.Top = t;
            }
            if ( double.TryParse( match.Groups[3].Value, out double r ) )
            {
               this.margin.Right = r;
            }
            if ( double.TryParse( match.Groups[4].Value, out double b ) )
            {
               this.margin.Bottom = b;
            }
         }
      }
      #region 接口实现 - INotifyPropertyChanged

      // 属性变化事件。
      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// 激活属性变化。
      /// </summary>
      /// <param name="name"></param>
      protected void IvProp( string name )
      {
         this.PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( name ) );
      }
      #endregion 接口实现 - INotifyPropertyChanged
   }

   /// <summary>
   /// 打印机纸张。
   /// </summary>
   public class PrinterPaper : IPrinterPaper
   {
      /// <summary>
      /// 纸张原始数据。
      /// </summary>
      private PageMediaSize media;

      /// <summary>
      /// 构造函数。
      /// </summary>
      /// <param name="_media"></param>
      public PrinterPaper( PageMediaSize _media )
      {
         // media may be null, in which case Name, Width and Height fall back to an empty name and
         // 768 × 1024.
         this.media = _media;
      }

      /// <summary>
      /// 转换为字符串。
      /// </summary>
      /// <returns></returns>
      public override string ToString()
      {
         // Width and height are truncated to whole numbers; for example, width 793.7 and height
         // 1122.5 show as Name(793 × 1122).
         return ($"{this.Name}({(int)this.Width} × {(int)this.Height})");
      }

      /// <summary>
      /// 纸张原始数据。
      /// </summary>
      public PageMediaSize Media => media;

      /// <summary>
      /// 纸张名称。
      /// </summary>
      public string Name => media?.PageMediaSizeName?.ToString() ?? string.Empty;

      /// <summary>
      /// 纸张宽度。
      /// </summary>
      public double Width => media?.Width ?? 768;

      /// <summary>
      /// 纸张高度。
      /// </summary>
      public double Height => media?.Height ?? 1024;
   }
}
