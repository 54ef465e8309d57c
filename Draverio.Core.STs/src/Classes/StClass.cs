/*
 * Holds one structured-text class definition: its name, the name and resolved entity of its parent
 * class, a kind that defaults to FunctionBlock, and lists of fields and methods. Callers fill the
 * fields and methods through the returned lists. ForEach runs the action over the base
 * descendants, then over each distinct field declaration once, then over each method. Both checks
 * store this instance in the static CurrentClass while the base check runs, so code reached during
 * the check can read the enclosing class. The previous value is put back when the base check
 * returns, which lets nested checks unwind.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.STs;
using Draverio.Core.STs.Expressions;
using Draverio.Core.STs.Variables;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.Core.STs.Classes
{
    /// <summary>
    /// 类定义
    /// </summary>
    public class StClass : StObject, IStClass
    {
        /// <summary>
        /// 当前类
        /// </summary>
        public static StClass CurrentClass;

        /// <summary>
        /// 名称
        /// </summary>
        private IStName name;

        /// <summary>
        /// 父类名称
        /// </summary>
        private IStName inheritedname;

        /// <summary>
        /// 父类实体
        /// </summary>
        private IStClass inheritedclass;

        /// <summary>
        /// 类类型，一般固定为 function_block
        /// </summary>
        private Enum_Pou classattribute = Enum_Pou.FunctionBlock;

        /// <summary>
        /// 所属变量
        /// </summary>
        private List<IStVariable> fields = new List<IStVariable>();

        /// <summary>
        /// 成员方法
        /// </summary>
        private List<IStMethod> methods = new List<IStMethod>();

        /// <summary>
        /// 创建类
        /// </summary>
        /// <param name="_core"></param>
        public StClass(IStCore _core)
            : base(_core)
        {
        }

        /// <summary>
        /// 类的属性
        /// </summary>
        public Enum_Pou ClassAttribute
        {
            get { return this.classattribute; }
            set { this.classattribute = value; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public IStName Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// 父类名称
        /// </summary>
        public IStName InheritedName
        {
            get { return this.inheritedname; }
            set { this.inheritedname = value; }
        }

        /// <summary>
        /// 父类实体
        /// </summary>
        public IStClass InheritedClass
        {
            get { return this.inheritedclass; }
            set { this.inheritedclass = value; }
        }

        /// <summary>
        /// 所属变量
        /// </summary>
        public IList<IStVariable> Fields
        {
            // Returns the live backing list, so adding to it changes this class's fields directly.
            get { return this.fields; }
        }

        /// <summary>
        /// 成员方法
        /// </summary>
        public IList<IStMethod> Methods
        {
            get { return this.methods; }
        }

        /// <summary>
        /// 对每个后代执行
        /// </summary>
        /// <param name="action"></param>
        public override void ForEach(Action<IStObject> action)
        {
            base.ForEach(action);
            // Several fields can share one declaration, for example two variables created from one
            // declaration that lists two names. The set makes sure that declaration reaches the
            // action only once.
            HashSet<IStVariableDeclear> set = new HashSet<IStVariableDeclear>();
            foreach (var v in this.fields)
            {
                // Fields without a declaration are skipped rather than passed to the action as
                // null.
                if (v.Declear != null && !set.Contains(v.Declear))
                {
                    set.Add(v.Declear);
                    action(v.Declear);
                }
            } // foreach
            // Each method is handed to the action directly, after the base descendants and the
            // field declarations.
            this.methods.ForEach(action);
        } // void ForEach(action)

        /// <summary>
        /// 语法检查
        /// </summary>
        /// <param name="errors"></param>
        /// <param name="extrachecker"></param>
        public override void SyntaxCheck(IList<IStError> errors, IStExtraChecker extrachecker)
        {
            // Saves the outer class so it can be restored after this class's check.
            var tmp = CurrentClass;
            CurrentClass = this;
            base.SyntaxCheck(errors, extrachecker);
            CurrentClass = tmp;
        }

        /// <summary>
        /// Same save-and-restore of CurrentClass as the syntax check, with the ancestors passed
        /// through unchanged.
        /// </summary>
        public override void GrammerCheck(IList<IStError> errors, IStExtraChecker extrachecker, IList<IStObject> ancestors)
        {
            var tmp = CurrentClass;
            CurrentClass = this;
            base.GrammerCheck(errors, extrachecker, ancestors);
            CurrentClass = tmp;
        }
    }
}
