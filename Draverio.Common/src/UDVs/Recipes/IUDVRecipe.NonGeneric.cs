/*
 * Untyped grid of values with settable row and column counts and a name for each row and column.
 */
namespace Draverio.Common.UDVs.Recipes
{
    public interface IUDVRecipe
    {
        #region Interface Members

        int RowCount { get; set; }
        int ColumnCount { get; set; }
        string GetRowName(int row);
        string GetColumnName(int column);
        void SetRowName(int row, string name);
        void SetColumnName(int column, string name);
        /// <summary>
        /// Index order is y first, then x.
        /// </summary>
        object this[int y, int x] { get; set; }

        #endregion
    }
}
