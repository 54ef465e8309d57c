/*
 * Pairs the POU that a task calls with a comment for that call, and raises PropertyChanged with
 * the property name after either value is assigned. There is no constructor, so both values stay
 * null until they are set.
 */
using Draverio.Common.Programs.CodeSys;
using Draverio.Common.Programs.CodeSys.Tasks;
using System.ComponentModel;

namespace Draverio.Core.CodeSys.Tasks
{
    /// <summary>
    /// IEC-Taskで呼び出すPOUとコメントをまとめたクラスです。
    /// </summary>
    public class CsTaskCall : ICsTaskCall, INotifyPropertyChanged
    {
        // フィールド
        #region "Field"

        /// <summary>
        /// 呼び出すPOUです。
        /// </summary>
        private IPou called;

        /// <summary>
        /// プログラムに追加するコメントです。
        /// </summary>
        private string comment;
        #endregion

        #region "Public"

        /// <summary>
        /// 呼び出すPOUです。
        /// </summary>
        public IPou Called { get { return called; } set { _SetCalled(value); } }

        /// <summary>
        /// プログラムに追加するコメントです。
        /// </summary>
        public string Comment { get { return comment; } set { _SetComment(value); } }
        #endregion

        #region "Var Set"

        protected void _SetCalled(IPou value)
        {
            // Stored before notifying so that handlers reading Called see the new POU; the old
            // value is not compared, so assigning the same POU still notifies.
            called = value;
            IvProp("Called");
        }

        protected void _SetComment(string value)
        {
            comment = value;
            IvProp("Comment");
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
            // PropertyChanged is null when there are no subscribers, so the event is raised only
            // when someone is listening.
            if ( PropertyChanged != null )
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

    }
}
