/*
 * A grid of cells with named rows and columns, indexed y before x; IUDVRecipe<T> hides the object
 * indexer with a T one, so the reference's static type picks which indexer runs.
 */
namespace Draverio.Common.UDVs.Recipes
{
    public interface IUDVRecipe
    {
        //-------- --------
        int RowCount { get; set; }

        int ColumnCount { get; set; }

        //-------- --------
        string GetRowName(int row);

        string GetColumnName(int column);

        void SetRowName(int row, string name);

        void SetColumnName(int column, string name);

        //-------- --------
        object this[int y, int x] { get; set; }
    }

    public interface IUDVRecipe<T> : IUDVRecipe
    {
        //-------- --------
        new T this[int y, int x] { get; set; }
    }
}
