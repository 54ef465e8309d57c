/*
 * Describes one method of a class: the owning class, a prototype whose preview header supplies the
 * name and return type, and three variable lists derived from that prototype. Setting Prototype
 * raises change notifications and then calls UpdateFromPrototype. UpdateFromPrototype clears the
 * lists and refills them with one variable per declared name in each variable group of the
 * prototype, sorted by the group's main attribute. ForEach carries the base traversal on into the
 * prototype. The checks set the static CurrentMethod around the base check and restore the prior
 * value, as StClass does with CurrentClass.
 */
using Draverio.Common.Collection;
using Draverio.Common.Programs.CodeSys.Values;
using Draverio.Common.Programs.STs;
using System;
using System.Collections.Generic;

namespace Draverio.Core.STs.Classes
{
    /// <summary>
    /// 类的成员方法定义
    /// </summary>
    public class StMethod : StObject, IStMethod
    {
        /// <summary>
        /// 当前成员方法
        /// </summary>
        public static StMethod CurrentMethod;

        /// <summary>
        /// 所属类
        /// </summary>
        private IStClass parent;

        /// <summary>
        /// 原型
        /// </summary>
        private IStPouObject prototype;

        /// <summary>
        /// 局部变量
        /// </summary>
        private List<IStVariable> vars = new List<IStVariable>();

        /// <summary>
        /// 输入变量
        /// </summary>
        private List<IStVariable> varins = new List<IStVariable>();

        /// <summary>
        /// 输出变量
        /// </summary>
        private List<IStVariable> varouts = new List<IStVariable>();

        /// <summary>
        /// 创建成员方法
        /// </summary>
        /// <param name="_core"></param>
        public StMethod(IStCore _core)
            : base(_core)
        {
        }

        /// <summary>
        /// 所属类
        /// </summary>
        public IStClass Parent
        {
            get { return this.parent; }
            set
            {
                this.parent = value;
                // Announces the change of Parent through the base notification helper.
                IvProp("Parent");
            }
        }

        /// <summary>
        /// 原型
        /// </summary>
        public IStPouObject Prototype
        {
            get { return this.prototype; }
            set
            {
                // The field is assigned before the update runs, because UpdateFromPrototype reads
                // the new prototype from it.
                this.prototype = value;
                IvProp("Prototype");
                UpdateFromPrototype();
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public IStName Name
        {
            // Yields null when the prototype or its header is missing, and the same holds for
            // ReturnType.
            get { return this.Prototype?.PreviewHeader?.Name; }
        }

        /// <summary>
        /// 返回类型
        /// </summary>
        public IStDataType ReturnType
        {
            get { return this.Prototype?.PreviewHeader?.ReturnType; }
        }

        /// <summary>
        /// 局部变量
        /// </summary>
        public IEnumerable<IStVariable> Vars
        {
            get { return this.vars; }
        }

        /// <summary>
        /// 输入变量
        /// </summary>
        public IEnumerable<IStVariable> VarIns
        {
            get { return this.varins; }
        }

        /// <summary>
        /// 输出变量
        /// </summary>
        public IEnumerable<IStVariable> VarOuts
        {
            get { return this.varouts; }
        }

        /// <summary>
        /// 根据原型更新变量
        /// </summary>
        public void UpdateFromPrototype()
        {
            // With no prototype the method returns early, so the lists keep whatever variables
            // they held before and no Name or ReturnType notification is raised.
            if (this.prototype == null)
            {
                return;
            }
            IvProp("Name");
            IvProp("ReturnType");
            // The lists are cleared first so that a repeated update does not add duplicate
            // variables.
            this.vars.Clear();
            this.varins.Clear();
            this.varouts.Clear();
            foreach (IStObject obj in this.prototype.Objects)
            {
                IStVariableGroup group = obj as IStVariableGroup;
                if (group == null)
                {
                    continue;
                }
                // The group is itself an indexed list of declarations, and it is walked by index.
                IQList<IStVariableDeclear> declears = group;
                for (int i = 0; i < declears.Count; i++)
                {
                    IStVariableDeclear declear = declears[i];
                    if (declear == null)
                    {
                        continue;
                    }
                    // Each name in a declaration yields its own variable. A declaration naming a
                    // and b runs with j = 0 and j = 1 and produces two variables.
                    for (int j = 0; j < declear.Names.Count; j++)
                    {
                        IStVariable variable = declear.CreateVariable(group, j);
                        if (variable == null)
                        {
                            // Null variables are skipped.
                            continue;
                        }
                        // Only input, output and local groups are kept. Variables from groups with
                        // any other main attribute are created and then dropped.
                        switch (group.MainAttribute)
                        {
                            case Enum_CsVar.VarInput:
                                this.varins.Add(variable);
                                break;
                            case Enum_CsVar.VarOutput:
                                this.varouts.Add(variable);
                                break;
                            case Enum_CsVar.Local:
                                this.vars.Add(variable);
                                break;
                        }
                    }
                }
            } // foreach
        } // void UpdateFromPrototype()

        /// <summary>
        /// 对每个后代执行
        /// </summary>
        /// <param name="action"></param>
        public override void ForEach(Action<IStObject> action)
        {
            // The base descendants are visited first. The prototype's traversal is skipped when no
            // prototype is set.
            base.ForEach(action);
            ((IStObject)this.prototype)?.ForEach(action);
        }

        /// <summary>
        /// 语法检查
        /// </summary>
        /// <param name="errors"></param>
        /// <param name="extrachecker"></param>
        public override void SyntaxCheck(IList<IStError> errors, IStExtraChecker extrachecker)
        {
            // Saves the outer method so nested checks restore it on return.
            var tmp = CurrentMethod;
            CurrentMethod = this;
            base.SyntaxCheck(errors, extrachecker);
            CurrentMethod = tmp;
        }

        /// <summary>
        /// Same save-and-restore of CurrentMethod as the syntax check, with the ancestors passed
        /// through.
        /// </summary>
        public override void GrammerCheck(IList<IStError> errors, IStExtraChecker extrachecker, IList<IStObject> ancestors)
        {
            var tmp = CurrentMethod;
            CurrentMethod = this;
            base.GrammerCheck(errors, extrachecker, ancestors);
            CurrentMethod = tmp;
        }
    }
}
