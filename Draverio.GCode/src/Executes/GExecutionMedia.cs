/*
 * Collects what running a G-code program yields: the motions, the change history of each variable,
 * and the knife and material in use, plus fixed flags describing the kind of output. Motions and
 * VariableRecords expose the live collections, so whatever fills them shares state with GetValue.
 * GetValue reads a variable's value at a given time by binary-searching that variable's change
 * list. The search assumes each list is ordered by ascending Time and that names are stored under
 * lowercase keys.
 */
using Draverio.Common.MotionControls.GCode;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draverio.GCode.Executes
{
    public class GExecutionMedia : IGExecutionMedia
    {
        /// <summary>
        /// 実行時エンジンとして使うかを指定して、このインスタンスを初期化します。
        /// </summary>
        /// <param name="_isruntime"></param>
        public GExecutionMedia(bool _isruntime) : this(_isruntime, false)
        {

        }
        private bool isruntime;
        private bool is2d;
        private IGKnife knife;
        private IGMaterial material;
        private List<IGMotion> motions = new List<IGMotion>();
        private Dictionary<string, IList<IGVariableChange>> variablerecords = new Dictionary<string, IList<IGVariableChange>>();

        public GExecutionMedia(bool _isruntime, bool _is2d)
        {
            this.isruntime = _isruntime;
            this.is2d = _is2d;
        }

        /// <summary>
        /// 実行時エンジンとして十分な要素のみ出力する場合、真を返します。
        /// </summary>
        public bool IsRuntime
        {
            get
            {
                return this.isruntime;
            }
        }

        /// <summary>
        /// 二次元に限定する場合、真を返します。
        /// </summary>
        public bool Is2D
        {
            get
            {
                return this.is2d;
            }
        }

        /// <summary>
        /// 運動を出力する場合、真を返します。
        /// </summary>
        public bool IsUseMotions
        {
            // IsUseMotions, IsPlayer and IsShowPosition are always true for this media, whatever
            // the constructor arguments.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// GCodeを再生する場合、真を返します。
        /// </summary>
        public bool IsPlayer
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// GCodeを実行するうえで、IGExecution.GetInfomationにて取得されるGPositionの位置を加算して三次元での位置に変換する場合、真を返します。
        /// </summary>
        public bool IsShowPosition
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// 実行中に出入りしたモーションを取得します。
        /// </summary>
        public System.Collections.Generic.IList<IGMotion> Motions
        {
            get
            {
                return this.motions;
            }
        }

        /// <summary>
        /// 実行中に変化した変数の記録を、変数名ごとに取得します。
        /// </summary>
        public IDictionary<string, IList<IGVariableChange>> VariableRecords
        {
            get
            {
                return this.variablerecords;
            }
        }

        /// <summary>
        /// 使用するKnifeのオブジェクトを取得または設定します。
        /// </summary>
        public IGKnife Knife
        {
            get
            {
                return this.knife;
            }
            set
            {
                this.knife = value;
            }
        }

        /// <summary>
        /// 使用するMaterialのオブジェクトを取得または設定します。
        /// </summary>
        public IGMaterial Material
        {
            get
            {
                return this.material;
            }
            set
            {
                this.material = value;
            }
        }

        /// <summary>
        /// 指定した名前、指定した時間保存されていた変数を読み込みます。
        /// </summary>
        /// <param name="name"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public double? GetValue(string name, double time)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return null;
            }
            // The name is lowercased before lookup, so names match regardless of case as long as
            // the dictionary keys were stored lowercase.
            name = name.ToLower();
            IList<IGVariableChange> list = null;
            double? result = null;
            if(!this.variablerecords.TryGetValue(name, out list))
            {
                return null;
            }
            if (list == null)
            {
                return null;
            }
            if (list.Count() == 0)
            {
                return null;
            }
            // With a single record, a time before the change asks that record for its earlier
            // value, and an equal or later time yields the changed value.
            if (list.Count() == 1)
            {
                if (time < list[0].Time)
                {
                    if (list[0].TryGetValue(name, time, out result))
                    {
                        return result;
                    }
                    else
                    {
                        return null;
                    }
                }
                return list[0].ChangedValue;
            }

            // The search narrows until max is min + 1, moving max down while time is at or before
            // that record's time and moving min up otherwise. For times 0, 10 and 20 and a query
            // at 15, middle 1 sends min to 1 and the loop ends with min 1 and max 2.
            int min = 0, max = list.Count() - 1, middle;
            while (min + 1 < max)
            {
                middle = (min + max) >> 1;
                var vc = list[middle];
                if(time <= vc.Time)
                {
                    max = middle;
                }
                else
                {
                    min = middle;
                }
            }
            // For two or more records max is already min + 1 after the loop, so these lines just
            // re-derive the adjacent pair.
            max = Math.Max(min, max);
            min = max - 1;
            // Before the earlier record, that record is asked for its prior value. After the later
            // record, its changed value is returned. Between them, the later record is asked
            // first, with the earlier record's changed value as the fallback, so time 15 in the
            // example tries list[2] and then uses list[1].
            if(time < list[min].Time)
            {
                if (list[min].TryGetValue(name, time, out result))
                {
                    return result;
                }
                else
                {
                    return null;
                }
            }
            else if(time > list[max].Time)
            {
                return list[max].ChangedValue;
            }
            else
            {
                if (list[max].TryGetValue(name, time, out result))
                {
                    return result;

                }
                else
                {
                    return list[min].ChangedValue;
                }
            }
        }

        public event EventHandler Updated;
    }
}
