/*
 * Range check on int: IsRange(min, max) is true when min <= value <= max, both ends included.
 */
namespace IxvoVex.UI
{
    public static class IntExtensions
    {
        public static bool IsRange(this int value, int min, int max) => min <= value && value <= max;
    }
}
