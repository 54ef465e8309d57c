/*
 * Defines a named composite action that holds an ordered list of child actions, and a manager that
 * keeps its observable list of actions in step with a name-to-action dictionary. Whenever a
 * complex action enters the manager's list or is renamed through Name, the manager gives it a
 * unique name by adding a numeric suffix. The old name is removed from the dictionary before any
 * change and the new one is added after it. A complex action saves its name and each child as an
 * XML child element, and writes G-code by letting each child write its own lines in list order.
 */
using static Draverio.Common.App;
using Draverio.Common.CAD.GCodes;
using Draverio.Common.CAD.Routes;
using Draverio.Common.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Xml.Linq;

namespace Draverio.Core.CAD.Routes
{
    public class CADComplexAction : CADManuAction, ICADComplexAction, INotifyPropertyChanged
    {
        private string name = string.Empty;
        private ObservableCollection<ICADManuAction> actions = new ObservableCollection<ICADManuAction>();
        public CADComplexAction(string _name)
        {
            name = _name;
        }
        public override string XName => "Complex";
        public override Enum_CADManuAction E => Enum_CADManuAction.Complex;
        public string Name { get => name; set { _SetName(value); } }

        /// <summary>
        /// Order matters: the dictionary is keyed by name, so IvName0 must remove the old key
        /// before the name changes, and IvName1 then re-adds the action under a name that may get a
        /// suffix. An action not in the manager's list just takes the value as given.
        /// </summary>
        protected void _SetName(string value)
        {
            var mam = MC.CADMAM as CADManuActionManager;
            bool listed = mam.Actions.Contains(this);
            if (listed) mam.IvName0(this);
            SetNameWithoutRename(value);
            if (listed) mam.IvName1(this);
        }
        /// <summary>
        /// Changes the name and raises the property change without touching the manager's
        /// dictionary; FindUniqueName relies on this so that renaming does not re-enter _SetName.
        /// </summary>
        public void SetNameWithoutRename(string value)
        {
            name = value;
            IvProp("Name");
        }
        public override string ToString()
        {
            return Name;
        }

        public ObservableCollection<ICADManuAction> Actions => actions;
        IList<ICADManuAction> ICADComplexAction.Actions => Actions;

        /// <summary>
        /// The name goes through the constructor because Load copies only the children.
        /// </summary>
        public override ICADManuAction Clone()
        {
            var ret = new CADComplexAction(Name);
            ret.Load(this);
            return ret;
        }
        /// <summary>
        /// Input that is not a complex action is ignored. Otherwise the existing children are
        /// dropped and each source child is cloned, so the copy shares no child objects with the
        /// source.
        /// </summary>
        public override void Load(ICADManuAction _that)
        {
            if (!(_that is CADComplexAction)) return;
            CADComplexAction that = (CADComplexAction)_that;
            actions.Clear();
            foreach (var action in that.Actions) actions.Add(action.Clone());
        }
        /// <summary>
        /// Each child becomes a sub-element named by its own XName and fills in its own content.
        /// </summary>
        public override void Save(XElement xe)
        {
            xe.SetV("Name", Name);
            foreach (CADManuAction action in actions)
            {
                var ce = xe.AddC(action.XName);
                action.Save(ce);
            }
        }
        public override void Save(StreamWriter sw, IGCodeGeneratingContext ctx)
        {
            foreach (CADManuAction action in actions) action.Save(sw, ctx);
        }
    }
    public class CADManuActionManager : ICADManuActionManager
    {
        /// <summary>
        /// Holds only complex actions. The empty action is added before the handler is attached and
        /// is never a key here.
        /// </summary>
        private ObservableCollection<ICADManuAction> actions;
        private CADEmptyAction empty;
        private Dictionary<string, ICADManuAction> name2actions;
        public CADManuActionManager()
        {
            actions = new ObservableCollection<ICADManuAction>();
            empty = new CADEmptyAction();
            name2actions = new Dictionary<string, ICADManuAction>();
            actions.Add(empty);
            actions.CollectionChanged += OnActionsChanged;
        }
        public ObservableCollection<ICADManuAction> Actions => actions;
        IList<ICADManuAction> ICADManuActionManager.Actions => Actions;
        public CADEmptyAction Empty => empty;
        ICADEmptyAction ICADManuActionManager.Empty => empty;

        /// <summary>
        /// Adds "_1", "_2", and so on until the name is free. Example: with "Cut" and "Cut_1"
        /// taken, a new "Cut" becomes "Cut_2". Because a renamed action's old key is removed first,
        /// keeping its own name adds no suffix.
        /// </summary>
        protected void FindUniqueName(CADComplexAction complex)
        {
            var raw = complex.Name;
            var ctr = 0;
            var current = raw;
            while (name2actions.ContainsKey(current)) current = string.Format("{0}_{1}", raw, ++ctr);
            complex.SetNameWithoutRename(current);
        }
        /// <summary>
        /// On Reset the dictionary is rebuilt in list order, so earlier actions keep their names
        /// and later duplicates get suffixes.
        /// </summary>
        private void OnActionsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                name2actions.Clear();
                foreach (var action0 in actions)
                {
                    if (action0 is CADComplexAction)
                    {
                        var action = (CADComplexAction)action0;
                        FindUniqueName(action);
                        name2actions.Add(action.Name, action);
                    }
                }
            }
            else
            {
                // Removals are handled before additions, so on a Replace the old item's name is
                // freed before the new item is checked; replacing "A" with another "A" keeps "A".
                if (e.OldItems != null)
                {
                    foreach (var action0 in e.OldItems)
                    {
                        if (action0 is CADComplexAction)
                        {
                            var action = (CADComplexAction)action0;
                            name2actions.Remove(action.Name);
                        }
                    }
                }
                if (e.NewItems != null)
                {
                    foreach (var action0 in e.NewItems)
                    {
                        if (action0 is CADComplexAction)
                        {
                            var action = (CADComplexAction)action0;
                            FindUniqueName(action);
                            name2actions.Add(action.Name, action);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Must be paired with IvName1 around a name change, as _SetName does; calling only one
        /// leaves the dictionary out of step.
        /// </summary>
        internal void IvName0(CADComplexAction action)
        {
            name2actions.Remove(action.Name);
        }
        internal void IvName1(CADComplexAction action)
        {
            FindUniqueName(action);
            name2actions.Add(action.Name, action);
        }
    }
}
