/*
 * Holds the description of one property tree entry: the target Type, the MPropType kind, an ID and
 * a Name, and PropertyInfo handles for the value, display name, items source, minimum, maximum,
 * step and NBase. It also keeps fixed fallback numbers for the last four of those handles, along
 * with child templates. The class only stores these values; it reads no property and applies no
 * rule to them, so its consumer decides how handles and defaults are combined.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Draverio.Common.UI.PropTrees
{
    /// <summary>
    /// プロパティツリーの内容を定義するテンプレートクラス
    /// </summary>
    public class MPropTreeTemplate
    {
        private Type targettype;
        private MPropType enumtype;
        private int id;
        private string name;
        private PropertyInfo prop_value;
        private PropertyInfo prop_name;
        private PropertyInfo prop_itemssource;
        private PropertyInfo prop_mininum;
        private PropertyInfo prop_maxinum;
        private PropertyInfo prop_step;
        private PropertyInfo prop_nbase;
        private double default_mininum;
        private double default_maxinum;
        private double default_step;
        private int defualt_nbase;
        /// <summary>
        /// Child templates are full MPropTreeTemplate instances, so templates can nest to any
        /// depth.
        /// </summary>
        private List<MPropTreeTemplate> items;

        /// <summary>
        /// Only the target type and the kind are set here; ID, Name, every PropertyInfo and every
        /// default start at null or zero until assigned, and Items starts empty.
        /// </summary>
        public MPropTreeTemplate(Type _targettype, MPropType _enumtype)
        {
            this.targettype = _targettype;
            this.enumtype = _enumtype;
            this.items = new List<MPropTreeTemplate>();
        }

        /// <summary>
        /// TargetType is read-only after construction, unlike EnumType, which can be changed later.
        /// </summary>
        public Type TargetType
        {
            get
            {
                return this.targettype;
            }
        }

        public MPropType EnumType
        {
            get
            {
                return this.enumtype;
            }
            set
            {
                this.enumtype = value;
            }
        }


        public int ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        /// <summary>
        /// Any of these PropertyInfo handles may stay null, and nothing here checks that they
        /// belong to TargetType.
        /// </summary>
        public PropertyInfo Prop_Value
        {
            get
            {
                return this.prop_value;
            }
            set
            {
                this.prop_value = value;
            }
        }

        public PropertyInfo Prop_Name
        {
            get
            {
                return this.prop_name;
            }
            set
            {
                this.prop_name = value;
            }
        }

        public PropertyInfo Prop_ItemsSource
        {
            get
            {
                return this.prop_itemssource;
            }
            set
            {
                this.prop_itemssource = value;
            }
        }

        public PropertyInfo Prop_Mininum
        {
            get
            {
                return this.prop_mininum;
            }
            set
            {
                this.prop_mininum = value;
            }
        }

        public PropertyInfo Prop_Maxinum
        {
            get
            {
                return this.prop_maxinum;
            }
            set
            {
                this.prop_maxinum = value;
            }
        }

        public PropertyInfo Prop_Step
        {
            get
            {
                return this.prop_step;
            }
            set
            {
                this.prop_step = value;
            }
        }

        public PropertyInfo Prop_NBase
        {
            get
            {
                return this.prop_nbase;
            }
            set
            {
                this.prop_nbase = value;
            }
        }

        /// <summary>
        /// Each Default_ value sits beside its matching Prop_ handle, and this class never chooses
        /// between the two.
        /// </summary>
        public double Default_Mininum
        {
            get
            {
                return this.default_mininum;
            }
            set
            {
                this.default_mininum = value;
            }
        }

        public double Default_Maxinum
        {
            get
            {
                return this.default_maxinum;
            }
            set
            {
                this.default_maxinum = value;
            }
        }

        public double Default_Step
        {
            get
            {
                return this.default_step;
            }
            set
            {
                this.default_step = value;
            }
        }

        public int Default_NBase
        {
            get
            {
                return this.defualt_nbase;
            }
            set
            {
                this.defualt_nbase = value;
            }
        }

        /// <summary>
        /// There is no setter: the list is created once in the constructor, so callers add or
        /// remove children on this same instance.
        /// </summary>
        public List<MPropTreeTemplate> Items
        {
            get
            {
                return this.items;
            }
        }
    }
}
