/*
 * Splits a long (such as DateTime.ToBinary()) into two ints, high word first, so that it can be
 * kept in two integer preferences.
 */
namespace Conversion.Extensions
{
    public static class LongExtensions
    {
        public static int[] ToIntegers(this long value)
        {
            return new int[] { (int)(value >> 32), (int)(value & 0xFFFFFFFF) };
        }
    }
}
