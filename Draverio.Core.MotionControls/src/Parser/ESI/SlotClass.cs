/*
 * Reads slot definitions from XML. SlotCollection.Load turns each Slot child into a Slot.
 * Slot.Load reads the group, instance limits, names, module identifiers and module classes from
 * the slot's children, then asks ESIParser.TryParseImage for an icon from the same element. The
 * collection answers position lookups with null instead of throwing when the position is out of
 * range. Both classes clone by filling new lists, and the slot and module class lists go through
 * Clone extension calls from Draverio.Common.Collection.
 */
using Draverio.Common.Collection;
using Draverio.Common.MotionControls.Parser.ESI;
using Draverio.Common.MotionControls.Parser.ESI.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Xml.Linq;

namespace Draverio.Core.MotionControls.Parser.ESI
{

    /// <summary>
    /// SlotCollection クラスの定義を提供します。
    /// </summary>
    public class SlotCollection : ISlotCollection, IQList<ISlot>, IDisposable, ICloneable
    {
        private List<Slot> slots;

        /// <summary>
        /// SlotCollection クラスのインスタンスを初期化します。
        /// </summary>
        public SlotCollection() : base()
        {
            slots = new List<Slot>();
        }


        public void Dispose()
        {
            // The list-level Dispose extension runs while the slots are still in the list, and
            // Clear then empties it.
            slots.Dispose();
            slots.Clear();
        }

        /// <summary>
        /// スロットのリストを取得します。
        /// </summary>
        public IList<Slot> Slots => slots;


        /// <summary>
        /// スロットのカウント数を取得します。
        /// </summary>
        public int Count => slots.Count();

        /// <summary>
        /// 指定したIDを所持するスロットを取得します。
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ISlot this[int id]
        {
            get
            {
                // The id is a zero-based position in load order, not a value read from the slot.
                // For example, with three slots, ids 0 to 2 return slots, and 3 or -1 return null.
                if (id < 0 || id >= Count) return null;
                return slots[id];

            }
        }


        /// <summary>
        /// xmlからSlot Collectionを読み込みます。
        /// </summary>
        /// <param name="xe"></param>
        /// <returns></returns>
        public static SlotCollection Load(XElement xe)
        {
            var v = new SlotCollection();
            // Matches only children named Slot with no XML namespace; other children are skipped.
            foreach (var e in xe.Elements("Slot"))
            {
                v.slots.Add(Slot.Load(e));
            }
            return v;
        }


        public SlotCollection Clone()
        {
            var v = new SlotCollection();
            // The slot list is cloned through the list extension, and the result is copied into
            // the new collection's own list.
            v.slots.AddRange(slots.Clone());
            return v;
        }
        object ICloneable.Clone()
        {
            return this.Clone();
        }
    }


    /// <summary>
    /// Slot クラスの定義を提供します。
    /// </summary>
    public class Slot : ISlot, IDisposable, ICloneable
    {
        /// <summary>
        /// Nullable, so a slot without SlotGroup reads as null; the instance counts have no such
        /// marker and fall back to their defaults.
        /// </summary>
        private HexDecValue? slotgroup;
        private HexDecValue mininstances;
        private HexDecValue maxinstances;
        private List<NameType> names;
        private List<HexDecValue> moduleidents;
        private List<IModuleClass> moduleclasses;
        private ImageSource icon;

        /// <summary>
        /// Slot クラスのインスタンスを初期化します。
        /// </summary>
        public Slot() : base()
        {
            names = new List<NameType>();
            moduleidents = new List<HexDecValue>();
            moduleclasses = new List<IModuleClass>();
        }

        public void Dispose()
        {
            // Clears the three lists; the group, instance counts and icon keep their values.
            names.Clear();
            moduleidents.Clear();
            moduleclasses.Clear();
        }

        /// <summary>
        /// スロットグループを取得します。
        /// </summary>
        public HexDecValue? SlotGroup
        {
            get { return slotgroup; }
        }

        /// <summary>
        /// 最小インスタンス数を取得します。
        /// </summary>
        public HexDecValue MinInstances
        {
            get { return mininstances; }
        }

        /// <summary>
        /// 最大インスタンス数を取得します。
        /// </summary>
        public HexDecValue MaxInstances
        {
            get { return maxinstances; }
        }

        /// <summary>
        /// 名前のリストを取得します。
        /// </summary>
        public IList<NameType> Names
        {
            get { return names; }
        }

        /// <summary>
        /// モジュール識別子のリストを取得します。
        /// </summary>
        public IList<HexDecValue> ModuleIdents
        {
            get { return moduleidents; }
        }

        /// <summary>
        /// モジュールクラスのリストを取得します。
        /// </summary>
        public IList<IModuleClass> ModuleClasses
        {
            get { return moduleclasses; }
        }
        
        /// <summary>
        /// アイコンを取得します。
        /// </summary>
        public ImageSource Icon
        {
            get { return icon; }
        }

        /// <summary>
        /// xmlからSlotを読み込みます。
        /// </summary>
        /// <param name="xe"></param>
        /// <returns></returns>
        public static Slot Load(XElement xe)
        {
            var v = new Slot();
            foreach (var e in xe.Elements())
            {
                switch (e.Name.LocalName)
                {
                    case "SlotGroup":
                        v.slotgroup = HexDecValue.Parse(e.Value);
                        break;
                    case "MinInstances":
                        v.mininstances = HexDecValue.Parse(e.Value);
                        break;
                    case "MaxInstances":
                        v.maxinstances = HexDecValue.Parse(e.Value);
                        break;

                    case "Name":
                        v.names.Add(NameType.Load(e));
                        break;

                    case "ModuleIdent":
                        v.moduleidents.Add(HexDecValue.Parse(e.Value));
                        break;

                    // Each ModuleClasses child becomes one entry through ModuleClass.Load, so
                    // several such children give several entries.
                    case "ModuleClasses":
                        v.moduleclasses.Add(ModuleClass.Load(e));
                        break;
                }
            }

            // Runs after the child loop and is given the whole slot element, not a single child.
            v.icon = ESIParser.TryParseImage(xe);

            return v;
        }

        public Slot Clone()
        {
            // Names and module idents share their items with this slot, while the module class
            // list is cloned through the list extension.
            var v = new Slot()
            {
                slotgroup = this.slotgroup,
                mininstances = this.mininstances,
                maxinstances = this.maxinstances,
            };
            v.names.AddRange(names);
            v.moduleidents.AddRange(moduleidents);
            v.moduleclasses.AddRange(moduleclasses.Clone());
            return v;
        }
        object ICloneable.Clone()
        {
            return this.Clone();
        }
    }
}
