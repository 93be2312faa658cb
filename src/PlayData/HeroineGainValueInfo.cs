/*
 * One like change: the heroine's id and the signed change.
 */
namespace IxvoVex.PlayData
{
    public readonly struct HeroineGainValueInfo
    {
        public readonly int id;
        public readonly int value;

        public HeroineGainValueInfo(int id, int value)
        {
            this.id = id;
            this.value = value;
        }
    }
}
