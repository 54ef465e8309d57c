/*
 * Presents one named variable from a declaration that may list several names, by combining the
 * enclosing group, the declaration and the name's position in it. Apart from the three stored
 * references, every property reads through to the group or the declaration when accessed. Later
 * edits to the group's flags or to the declaration's type, address or initial value therefore show
 * up here. All names of one declaration share the same type, address and initial value.
 * StVariableDeclear.CreateVariable builds these views.
 */
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.STs;
using System;
using System.Linq;

namespace Draverio.Core.STs.Variables
{
    /// <summary>
    /// 表示一个完成的变量描述序列中的某一个变量的描述。
    /// </summary>
    public class StVariable : IStVariable
    {

        private StVariableGroup group;
        private StVariableDeclear declear;
        /// <summary>
        /// Position in the declaration's Names list. It is not checked at construction, so an
        /// out-of-range value only shows up as a null Name.
        /// </summary>
        private Int32 indexofdeclear;

        /// <summary>
        /// 获取所在的分组。
        /// </summary>
        public StVariableGroup Group
        {
            get
            {
                return group;
            }
        }

        /// <summary>
        /// 获取所在的分组。
        /// </summary>
        IStVariableGroup IStVariable.Group
        {
            get
            {
                return group;
            }
        }

        /// <summary>
        /// 获取变量的声明列。
        /// </summary>
        public StVariableDeclear Declear
        {
            get
            {
                return declear;
            }
        }

        /// <summary>
        /// 获取变量的声明列。
        /// </summary>
        IStVariableDeclear IStVariable.Declear
        {
            get
            {
                return declear;
            }
        }

        /// <summary>
        /// 获取所在变量描述列中的编号。
        /// </summary>
        public Int32 IndexOfDeclear
        {
            get
            {
                return indexofdeclear;
            }
        }

        /// <summary>
        /// 获取此变量声明关键字的主要属性。
        /// </summary>
        public Enum_CsVar MainAttribute
        {
            get
            {
                // Keyword attributes come from the group, and a null group makes these four
                // properties throw a NullReferenceException.
                return group.MainAttribute;
            }
        }

        /// <summary>
        /// 获取此变量是否为常数。
        /// </summary>
        public Boolean IsConstant
        {
            get
            {
                return group.IsConstant;
            }
        }

        /// <summary>
        /// 获取此变量是否需掉电保护。
        /// </summary>
        public Boolean IsRetain
        {
            get
            {
                return group.IsRetain;
            }
        }

        /// <summary>
        /// 获取此变量是否需掉电存盘。
        /// </summary>
        public Boolean IsPersistent
        {
            get
            {
                return group.IsPersistent;
            }
        }

        /// <summary>
        /// 获取变量的名称。
        /// </summary>
        public IStName Name
        {
            get
            {
                // Example: a declaration whose Names holds a, b and c yields b for index 1, and
                // null for index 3 or -1.
                if (indexofdeclear < 0 || indexofdeclear >= declear.Names.Count)
                    return null;
                return declear.Names[indexofdeclear];
            }
        }

        /// <summary>
        /// 获取变量的地址。
        /// </summary>
        public IStAddress Address
        {
            get
            {
                // Address, data type and initial value are shared by all names of the declaration;
                // a null declaration makes these properties and Name throw.
                return declear.Address;
            }
        }

        /// <summary>
        /// 获取变量的数据类型。
        /// </summary>
        public IStDataType DataType
        {
            get
            {
                return declear.DataType;
            }
        }

        /// <summary>
        /// 获取初始化值。
        /// </summary>
        public IStInitialValue InitialValue
        {
            get
            {
                return declear.InitialValue;
            }
        }

        /// <summary>
        /// 使用变量描述分组、声明列和在变量描述列中的编号初始化对象。
        /// </summary>
        /// <param name="_group">变量描述列。</param>
        /// <param name="_declear">声明列。</param>
        /// <param name="_indexofdeclear">在声明里的编号。</param>
        public StVariable(StVariableGroup _group, StVariableDeclear _declear, Int32 _indexofdeclear)
        {
            // No argument is checked. The group is null when CreateVariable receives a group that
            // is not a StVariableGroup.
            group = _group;
            declear = _declear;
            indexofdeclear = _indexofdeclear;
        }
    }
}
