/*
 * The kinds of item that a popup row can show; クエストアイテム to 設計図 are the ordinary items.
 */
namespace IxvoVex.GameItemDB
{
    public enum ItemType
    {
        クエストアイテム,
        食材アイテム,
        衣装,
        設計図,
        房中術,
        ヒロインパラメータ,
    }
}
