/*
 * The UI's sound effects.
 */
namespace IxvoVex.GameConfig
{
    public enum UISound
    {
        /// <summary>
        /// As the first member, none is the enum's default value.
        /// </summary>
        none,
        房中術忘却,
        房中術,
        アイテム消費,
        アイテム取得,
        好感度低下,
        好感度上昇,
        好感度UPポップ,
        好感度LvUP,
    }
}
