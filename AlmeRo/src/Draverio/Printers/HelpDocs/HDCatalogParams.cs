using Draverio.Common.Printers.HelpDocs;
using System;
using System.Xml.Linq;

namespace Draverio.Printers.HelpDocs
{
   /// <summary>
   /// 生成目录的参数。
   /// </summary>
   public class HDCatalogParams : IHDCatalogParams
   {
      /// <summary>
      /// 是否使用目录。
      /// </summary>
      private bool used;
      /// <summary>
      /// 间距。
      /// </summary>
      private int span;

      /// <summary>
      /// 构造函数。
      /// </summary>
      public HDCatalogParams()
      {
         // By default the catalog is enabled and the span is 20.
         this.used = true;
         this.span = 20;
      }

      /// <summary>
      /// 使用 目录。
      /// </summary>
      public bool Used
      {
         get => used;
         set => used = value;
      }

      /// <summary>
      /// 间距。
      /// </summary>
      public int Span
      {
         get => span;
         set => span = value;
      }

      /// <summary>
      /// 保存数据。
      /// </summary>
      /// <param name="xe"></param>
      public void Save( XElement xe )
      {
         // A null element is ignored and nothing is written.
         if ( xe == null )
         {
            return;
         }
         xe.SetB( "Used", this.used );
         xe.SetI( "Span", this.span );
      }

      /// <summary>
      /// 加载数据。
      /// </summary>
      /// <param name="xe"></param>
      public void Load(XElement xe)
      {
         // A null element keeps the current values; otherwise both values are replaced by what is
         // read.
         if (xe == null)
         {
            return;
         }
         this.used = xe.GetB("Used");
         this.span = xe.GetI("Span");
      }
   }
}
