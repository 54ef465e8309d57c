/*
 * Holds the data for a program block as a three-level tree. An MMDProg inline node owns a list of
 * MMDProgNet. Each net has an integer id and a list of MMDProgInst. Each MMDProgInst holds a
 * string array of parts and a comment. The node and net lists start empty and are exposed as
 * IList, so callers fill them in place through Nets and Items. The instruction data is fixed at
 * construction, because it has getters only.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Draverio.Common;

namespace Draverio.MarkDown.Core
{
    /// <summary>
    /// 梯形图格式
    /// </summary>
    public class MMDProg
        : MMDInline
    {
        /// <summary>
        /// 构造群
        /// </summary>
        private List<MMDProgNet> nets;

        /// <summary>
        /// 构造梯形图节点
        /// </summary>
        /// <param name="_parent"></param>
        public MMDProg( MMDInline _parent )
            : base( _parent )
        {
            // Created empty here; entries are added through Nets, which returns this same list.
            nets = new List<MMDProgNet>();
        }

        /// <summary>
        /// 构造群
        /// </summary>
        public IList<MMDProgNet> Nets
        {
            get
            {
                return nets;
            }
        }
    }

    /// <summary>
    /// 程序集
    /// </summary>
    public class MMDProgNet
    {
        private List<MMDProgInst> items;
        private int id;

        /// <summary>
        /// The id is set only here, since ID has no setter, so a net keeps its id for its whole
        /// life.
        /// </summary>
        public MMDProgNet( int _id )
        {
            id = _id;
            items = new List<MMDProgInst>();
        }

        /// <summary>
        /// 指令列表
        /// </summary>
        public IList<MMDProgInst> Items
        {
            get
            {
                return items;
            }
        }

        /// <summary>
        /// 排序用id
        /// </summary>
        public int ID
        {
            get
            {
                return id;
            }
        }
    }
    /// <summary>
    /// 程序集合
    /// </summary>
    public class MMDProgInst
    {
        /// <summary>
        /// 内容构成
        /// </summary>
        private string[] items;
        /// <summary>
        /// 注释
        /// </summary>
        private string comment;

        public MMDProgInst( string[] _items , string _comment )
        {
            // The array is stored by reference, not copied, so later changes to the caller's array
            // show through Items.
            items = _items;
            comment = _comment;
        }

        /// <summary>
        /// 内容项目
        /// </summary>
        public string[] Items
        {
            get
            {
                return items;
            }
        }

        /// <summary>
        /// 注解栏目
        /// </summary>
        public string Comment
        {
            get
            {
                return comment;
            }
        }
    }
}
