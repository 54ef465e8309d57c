/*
 * Typed recipe grid whose indexer hides the object-typed IUDVRecipe indexer.
 */
namespace Draverio.Common.UDVs.Recipes
{
    public interface IUDVRecipe<T>: IUDVRecipe
    {
        #region Interface Members

        new T this[int y, int x] { get; set; }

        #endregion
    }
}
