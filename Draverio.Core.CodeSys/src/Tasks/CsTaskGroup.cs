/*
 * Represents a named task group with an optional core setting. Names are kept distinct across the
 * shared CsTask.G_TaskGroupList: setting Name goes through Rename, which appends a numeric suffix
 * on a clash, while the constructor stores its name unchecked. The selectable cores come from one
 * static list built once for the whole type. Core stays null until it is assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draverio.Common.Programs.CodeSys.Tasks;
using System.ComponentModel;

namespace Draverio.Core.CodeSys.Tasks
{
    /// <summary>
    /// タスクグループを表すクラスです。
    /// </summary>
    public class CsTaskGroup : ICsTaskGroup, INotifyPropertyChanged
    {
        // 型の定義
        #region "Types Definition"


        /// <summary>
        /// タスクグループコアのリストです。
        /// </summary>
        public static readonly List<CsTaskGroupCore> G_CoreList;

        /// <summary>
        /// Builds 19 fixed entries: Core_1, Core_2 and Core_3 with level 0, then Core_Level with
        /// levels 0 through 15, which CsTaskGroupCore.ToString shows as the plain numbers "0" to
        /// "15".
        /// </summary>
        static CsTaskGroup()
        {
            G_CoreList = new List<CsTaskGroupCore>();
            G_CoreList.Add(new CsTaskGroupCore(Enum_CsTaskGroupCore.Core_1, 0));
            G_CoreList.Add(new CsTaskGroupCore(Enum_CsTaskGroupCore.Core_2, 0));
            G_CoreList.Add(new CsTaskGroupCore(Enum_CsTaskGroupCore.Core_3, 0));
            for ( int i = 0; i < 16; i++ )
                G_CoreList.Add(new CsTaskGroupCore(Enum_CsTaskGroupCore.Core_Level, i));
        }
        #endregion

        #region "Field"

        /// <summary>
        /// タスクグループ名です。
        /// </summary>
        private string name;

        /// <summary>
        /// タスクグループコアです。
        /// </summary>
        private CsTaskGroupCore core;
        #endregion

        #region "Init"

        /// <summary>
        /// タスクグループ名を指定した初期化動作です。
        /// </summary>
        /// <param name="_name">タスクグループ名</param>
        public CsTaskGroup(string _name) { name = _name; }
        #endregion

        /// <summary>
        /// プログラム上に表示される要素名です。
        /// </summary>
        /// <returns></returns>
        public override string ToString() { return name; }

        #region "Public"

        /// <summary>
        /// タスクグループ名です。
        /// </summary>
        public string Name { get { return name; } set { Rename(value); } }

        /// <summary>
        /// タスクグループコアです。
        /// </summary>
        public CsTaskGroupCore Core { get { return core; } set { _SetCore(value); } }
        ICsTaskGroupCore ICsTaskGroup.Core { get { return this.Core; } set { this.Core = (CsTaskGroupCore)value; } }

        /// <summary>
        /// タスクグループコアのリストです。
        /// </summary>
        public IList<CsTaskGroupCore> CoreList { get { return G_CoreList; } }
        #endregion

        #region "Rename"

        /// <summary>
        /// タスクグループ名を変更します。
        /// </summary>
        /// <param name="newname"></param>
        public void Rename(string newname)
        {
            // GroupListに登録されている名前との重複を回避し、新しいタスクグループ名を定義
            string _newname = newname;
            // Suffixes always start from 1 and are appended to the requested name, not to an
            // earlier result. For example, renaming to "Main" when "Main" and "Main_1" exist
            // yields "Main_2".
            int num = 0;
            // The group itself is skipped, so renaming a group to its current name keeps that
            // name. The match is case-sensitive, and only groups in the shared list are compared.
            CsTaskGroup overlap = CsTask.G_TaskGroupList.FirstOrDefault(_tg => _tg != this && _tg.Name.Equals(_newname));
            while ( overlap != null )
            {
                _newname = string.Format("{0}_{1}", newname, ++num);
                overlap = CsTask.G_TaskGroupList.FirstOrDefault(_tg => _tg != this && _tg.Name.Equals(_newname));
            }

            // 新しいタスクグループ名を登録
            name = _newname;
            // Raised even when the resulting name equals the old one.
            IvProp("Name");
        }
        #endregion

        #region "Var Set"
        protected void _SetCore(CsTaskGroupCore value)
        {
            core = value;
            IvProp("Core");
        }
        #endregion

        #region "NotifyPropertyChanged"

        /// <summary>
        /// プロパティに変更があった場合に発火するイベントです。
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 指定のプロパティに変更があったことを通知します。
        /// </summary>
        /// <param name="name">変更されたプロパティの名前</param>
        protected void IvProp(string name)
        {
            // Skips raising the event when no handler is attached.
            if ( PropertyChanged != null )
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

    }
}
