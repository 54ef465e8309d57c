/*
 * A bindable row that pairs a name, fixed when the row is built, with an editable comment and a
 * flag saying whether that comment may be edited. Setting Comment or IsCommentReadonly goes
 * through a protected setter. The setter stores the value and then raises PropertyChanged with the
 * property's name, so bound views refresh.
 */
namespace Draverio.View.GXWorks3.Comments
{
    /// <summary>
    /// グローバルラベルのコメントのアイテム行を表します。
    /// </summary>
    /// 
    public class GXW3CommentItem : System.ComponentModel.INotifyPropertyChanged
    {
        #region コンストラクタ

        #region ●GXW3CommentItem(string)

        /// <summary>
        /// The name cannot change after construction because Name has no setter. The comment starts
        /// as an empty string rather than null, and it starts editable.
        /// </summary>
        public GXW3CommentItem(string _name)
        {
            // main.
            this.name = _name;

            // sub.
            this.comment = string.Empty;
            this.iscommentreadonly = false;
        }

        #endregion
        #endregion

        #region プロパティ

        #region ●名称

        #region ▽名称

        private string name;

        /// <summary>
        /// 名称を取得します。
        /// </summary>
        /// <value>名称です。</value>
        /// 
        public string Name
        {
            get { return this.name; }
        }

        #endregion

        #endregion

        #region ●コメント

        #region ▽コメント

        private string comment;

        /// <summary>
        /// コメントを取得または設定します。
        /// </summary>
        /// <value>コメントです。</value>
        /// 
        public string Comment
        {
            get { return this.comment; }
            // No equality check is made here, so assigning the same text still raises a change
            // notification.
            set { this._SetComment(value); }
        }

        #endregion

        #region ▽読取専用性

        private bool iscommentreadonly;

        /// <summary>
        /// コメントが読取専用であるか否かの値を取得または設定します。
        /// </summary>
        /// 
        public bool IsCommentReadonly
        {
            get { return this.iscommentreadonly; }
            set { this._SetIsCommentReadonly(value); }
        }

        #endregion

        #endregion

        #endregion

        #region メソッド

        #region ●値の設定

        #region ▽コメント

        /// <summary>
        /// コメントを設定します。
        /// </summary>
        /// <param name="value">コメントです。</param>
        /// 
        protected void _SetComment(string value)
        {
            // The field is stored before the notification so that handlers that read Comment see
            // the new value.
            this.comment = value;
            
            // properties.
            this.IvProp("Comment");
        }

        #endregion

        #region ▽読取専用性

        /// <summary>
        /// コメントが読取専用であるか否かの値を設定します。
        /// </summary>
        /// 
        protected void _SetIsCommentReadonly(bool value)
        {
            // As with the comment, the notification is raised on every assignment, including one
            // that repeats the current value.
            this.iscommentreadonly = value;

            // properties.
            this.IvProp("IsCommentReadonly");
        }

        #endregion

        #endregion

        #region ●属性の変更

        #region ▽プロパティー変更時のハンドラです。

        /// <summary>
        /// プロパティー変更時に発生します。
        /// </summary>
        /// <param name="sender">呼出元</param>
        /// <param name="e">イベントデータ</param>
        /// 
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 名前付きプロパティの変更時に発生するイベントを発生させます。
        /// </summary>
        /// 
        protected void IvProp(string name)
        {
            // With no subscribers the event delegate is null, and invoking it would throw, so the
            // event is raised only when someone is attached.
            if (this.PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        #endregion

        #endregion

        #endregion
    }
}
