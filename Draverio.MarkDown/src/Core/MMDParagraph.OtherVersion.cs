/*
 * Represents a paragraph node that holds an ordered list of child inline nodes, plus shared static
 * styling values for quoted and plain paragraphs. When a paragraph is built under another
 * paragraph, it copies that parent's Reference and Capital. CombineRange moves a run of children
 * into a new nested paragraph. Manage reorganizes the children so that each node that is not a
 * plain text line stands alone, and wraps each run of plain text lines in a new paragraph. It can
 * first recurse into child paragraphs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draverio.MarkDown.Core
{
    /// <summary>
    /// 段落
    /// </summary>
    public class MMDParagraph
        : MMDInline
    {

        /// <summary>
        /// Styling values for paragraphs with a reference level. They are public static fields, so
        /// assigning one changes the value for every paragraph in the process.
        /// </summary>
        public static Brush Reference_BorderBrush = new SolidColorBrush( Color.FromArgb( 0xff , 96 , 96, 96 ) );
        public static Thickness Reference_BorderThickness = new Thickness( 16, 0, 0, 0 );
        public static Brush Reference_Background = new SolidColorBrush( Color.FromArgb( 0xff , 216 , 216, 216 ) );
        public static Thickness Reference_Padding = new Thickness( 0, 8, 0, 8 );

        /// <summary>
        /// Plain paragraphs have no border brush, a zero border and a transparent background, with
        /// only 4 units of bottom padding.
        /// </summary>
        public static Brush Paragraph_BorderBrush = null;
        public static Thickness Paragraph_BorderThickness = new Thickness();
        public static Brush Paragraph_Background = Brushes.Transparent;
        public static Thickness Paragraph_Padding = new Thickness( 0 , 0 , 0 , 4 );

        /// <summary>
        /// 对齐方式
        /// </summary>
        private int capital;

        /// <summary>
        /// 段落引用等级
        /// </summary>
        private int reference;

        /// <summary>
        /// 记录节点列表
        /// </summary>
        private List<MMDInline> items;

        /// <summary>
        /// 构造段落节点
        /// </summary>
        /// <param name="_parent"></param>
        public MMDParagraph( MMDInline _parent )
            : base( _parent )
        {
            // These zeros are the defaults. They are set before _InheritedParent, so a paragraph
            // parent's values can overwrite them; reversing the order would discard the inherited
            // values.
            capital = 0;
            reference = 0;
            items = new List<MMDInline>();
            _InheritedParent();
        }

        /// <summary>
        /// 对齐方式
        /// </summary>
        public int Capital
        {
            get
            {
                return capital;
            }
            set
            {
                capital = value;
            }
        }

        /// <summary>
        /// 段落引用等级
        /// </summary>
        public int Reference
        {
            get
            {
                return reference;
            }
            set
            {
                reference = value;
            }
        }

        /// <summary>
        /// 获取引用等级
        /// </summary>
        /// <returns></returns>
        public override int GetReferenceLevel()
        {
            // Returns the stored field directly and does not walk up the parent chain.
            return reference;
        }

        /// <summary>
        /// 节点
        /// </summary>
        public IList<MMDInline> Items
        {
            get
            {
                return items;
            }
        }

        /// <summary>
        /// 将某个区间的内容整合成一个段落
        /// </summary>
        /// <param name="start"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public MMDParagraph CombineRange( int start , int count )
        {
            //构造一个新段落节点
            MMDParagraph root_new = new MMDParagraph( this );

            //复制对象
            root_new.items.AddRange( items.GetRange( start , count ) );

            //抛弃有关内容
            items.RemoveRange( start , count );

            //添加新段落
            items.Insert( start , root_new );

            //将成员归到该段落里
            foreach( MMDInline item in root_new.items )
            {
                // The moved nodes still point at this paragraph, so they are re-parented to the
                // wrapper. For example, with items [a,b,c,d], CombineRange(1,2) gives
                // [a,P(b,c),d], and b and c then have P as their parent. An invalid start or count
                // makes GetRange throw before anything is removed.
                item.Parent = root_new;
            }

            //返回该段落
            return root_new;
        }


        /// <summary>
        /// 用于将表格文本行行抛出并重置父指针
        /// </summary>
        /// <param name="downside"></param>
        public void Manage( bool downside )
        {
            ///////////////////////////////////////////////////////////////////////
            // 算法
            // c -> 段落的起点
            // 循环
            //    读取一个类型
            //    1) 如果是段落，并且指示了扫描段落内部
            //       扫描段落内部
            //    2) 如果不是普通的文本行或强制要求提取文本行
            //       1ii) 如果 c 和 i 的内容分离
            //            抛出 c ~ i - 1 内容
            //       1i) 将该节点加入队列
            //       2i) c = i + 1
            // 循环
            // 如果 c > 0
            //    如果存在尾部
            //       对右侧分离段落节点，并抛出
            //    重置段落
            /////////////////////////////////////////////////////////////////////
            int c = 0;
            // Collects the new child sequence. It replaces items only if at least one node was
            // split out.
            List<MMDInline> list = new List<MMDInline>();
            for( int i = 0 ; i < items.Count() ; i ++ )
            {
                MMDInline root = items[ i ];
                // Recursion runs before the split test. A nested paragraph is not a text line, so
                // after it is reorganized it is always emitted as its own entry.
                if( root is MMDParagraph && downside )
                {
                    // 如果是段落
                    ( (MMDParagraph)root ).Manage( downside );
                }
                // Splits at any node that is not an MMDTextLine, and at any text line whose
                // Capital is above zero.
                if( ! ( root is MMDTextLine ) || ( (MMDTextLine)root ).Capital > 0 )
                {
                    // 如果不是文本行，或者指明是特殊文本行（表格）
                    if( i > c )
                    {
                        // 如果前面有其他的内容
                        MMDParagraph root_new = new MMDParagraph( this );
                        // The constructor copied this paragraph's Capital, so it is reset to 0 to
                        // mark the wrapper as ordinary.
                        root_new.Capital = 0;
                        // Wraps the pending run c..i-1. For example, with [t1,t2,X,t3], at i=2
                        // this wraps t1 and t2 into P1, adds X, and sets c to 3.
                        root_new.items.AddRange( items.GetRange( c , i - c ) );
                        foreach( MMDInline ii in root_new.items )
                        {
                            ii.Parent = root_new;
                        }
                        list.Add( root_new );
                    }
                    list.Add( root );
                    c = i + 1;
                }
            }
            // If c stays 0, nothing triggered a split: the list is empty or holds only plain text
            // lines, and items is left as it is.
            if( c > 0 )
            {
                // 如果触发了特殊机制
                if( c < items.Count() )
                {
                    // 如果还有尾巴
                    MMDParagraph anew = new MMDParagraph( this );
                    anew.Capital = 0;
                    // Continuing the example, c=3 and Count=4, so t3 becomes a tail paragraph P2,
                    // giving [P1,X,P2].
                    anew.items.AddRange( items.GetRange( c , items.Count() - c ) );
                    foreach( MMDInline root in anew.items )
                    {
                        root.Parent = anew;
                    }
                    list.Add( anew );
                }
                // The Items property returns this new list from now on. Standalone nodes keep this
                // paragraph as their parent.
                items = list;
            }
        }

        /// <summary>
        /// 继承父亲
        /// </summary>
        protected void _InheritedParent()
        {
            // A null parent or a parent that is not a paragraph fails the is test, so the
            // constructor's zeros stay in place.
            if( ! ( Parent is MMDParagraph ) )
            {
                return;
            }
            MMDParagraph root_par = (MMDParagraph)Parent;
            Reference = root_par.Reference;
            Capital = root_par.Capital;
        }
    }
}
