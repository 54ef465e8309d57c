using Draverio.Common.UDVs.Commands;
using Draverio.Common.UDVs.Objects;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace Draverio.Common.UDVs
{
	/// <summary>
	/// One editable screen. Edits go through commands, so they can be undone and redone.
	/// </summary>
	public interface IUDVScreen : INotifyPropertyChanged
	{

		/// <summary>
		/// このインスタンスの親のプロジェクトインスタンスを取得します。
		/// </summary>
		IUDVProject Parent
		{
			get;
		}


		/// <summary>
		/// GX 侵出のときに指定する ID .. SR3 に入力されると、値を 0 にされる。
		/// </summary>
		int ID
		{
			get;
			set;
		}


		/// <summary>
		/// 画面の名前を取得または設定します。
		/// </summary>
		string Name
		{
			get;
			set;
		}


		/// <summary>
		/// 始点かどうかを示すフラグを取得または設定します。
		/// </summary>
		bool IsStartPoint
		{
			get;
			set;
		}


		/// <summary>
		/// 画面のサイズを取得または設定します。
		/// </summary>
		Size Size
		{
			get;
			set;
		}


		/// <summary>
		/// 画面の UDVPanel インスタンスの外寸を取得または設定します。
		/// </summary>
		Size RenderSize
		{
			get;
			set;
		}
		
		
		/// <summary>
		/// コントロールの描画背景を取得または設定します。
		/// </summary>
		Brush Background
		{
			get;
			set;
		}


		/// <summary>
		/// コントロールの描画前景を取得または設定します。
		/// </summary>
		Brush Foreground
		{
			get;
			set;
		}


		IUDVPanel Panel
		{
			get;
		}

		/// <summary>
		/// やり直しができるかどうか。
		/// </summary>
		bool CanRedo();
		
		/// <summary>
		/// 元に戻すができるかどうか。
		/// </summary>
		bool CanUndo();
		
		
		/// <summary>
		/// やり直しの操作が実行可能かどうか。
		/// </summary>
		bool CanExecute();

		/// <summary>
		/// 元に戻す。
		/// </summary>
		void Undo();


		/// <summary>
		/// やり直し。
		/// </summary>
		void Redo();


		/// <summary>
		/// やり直しの履歴を消去します。
		/// </summary>
		void ClearRedoes();

		
		/// <summary>
		/// 元に戻す歴史を一つにまとめます。
		/// </summary>
		void Combine(int count);


		/// <summary>
		/// これから実行する操作コマンドを実行します。
		/// </summary>
		/// <param name="cmd"></param>
		void Execute(IUDVEditCommand cmd);


		/// <summary>
		/// 指定した子供要素を新しい親の末尾にペーストするための操作情報を実行します。
		/// </summary>
		void Place(IUDVObject child, IUDVObject newparent);


		/// <summary>
		/// 指定した子供要素を新しい親の指定した要素にペーストするための操作情報を実行します。
		/// </summary>
		void Place(IUDVObject child, IUDVObject newparent, int newindex);


		/// <summary>
		/// Grid の子供要素の位置を変更します。
		/// </summary>
		void SetGrid(IUDVObject child, int row, int column);


		/// <summary>
		/// Grid の子供要素の位置を変更します。
		/// </summary>
		void SetGrid(IUDVObject child, int row, int column, int rowspan, int columnspan);


		/// <summary>
		/// BorderPanel の子供要素の位置を変更します。
		/// </summary>
		void SetDock(IUDVObject child, Dock? newdock);


		/// <summary>
		/// プロパティを設定します。
		/// </summary>
		void SetProp<T>(IUDVObject obj, Enum_UDVObjectProperty enumprop, T newvalue);


		/// <summary>
		/// 指定したオブジェクトプロパティ移動操作を実行します。
		/// </summary>
		void MoveShape(IUDVShape shape, float dx, float dy);


		/// <summary>
		/// 指定したオブジェクトプロパティ移動操作を実行します。
		/// </summary>
		void SetShapePoint(IUDVShape shape, int i, float x, float y);


		/// <summary>
		/// 指定した子供要素群を親要素から削除します。
		/// 配下の要素がある場合は、子供要素ごと削除します。
		/// </summary>
		void Remove(IEnumerable<IUDVObject> objs);


		/// <summary>
		/// 指定した子供要素群をクリップボードに複製し、親要素から削除します。
		/// 配下の要素がある場合は、子供要素ごと複製して削除します。
		/// </summary>
		void Cut(IEnumerable<IUDVObjectAndAbsLoc> objlocs);


		/// <summary>
		/// 指定した子供要素群をクリップボードに複製します。
		/// 配下の要素がある場合は、子供要素ごと複製します。
		/// </summary>
		void Copy(IEnumerable<IUDVObjectAndAbsLoc> objlocs);


		/// <summary>
		/// クリップボードの内容を貼り付けます。
		/// </summary>
		IUDVPastedPanel Paste();
	}
}
