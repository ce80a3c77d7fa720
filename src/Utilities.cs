/*
 * Bit helpers: GetBits extracts a field from a byte, and GetColorFrom2Bytes uses it to build a
 * Color from a 16-bit value split into 1 alpha bit and 5 bits each of red, green and blue. The two
 * binary-string helpers render 32- and 16-bit values most significant bit first.
 */
namespace Memo {
    internal static class Utilities {
        internal static int GetBits(byte b, int offset, int count) {
            // Subtraction binds tighter than &, so the mask is (1 << count) - 1; 0b10110110 with
            // offset 2 and count 5 gives 0b101101 & 31 = 13.
            return (b >> offset) & (1 << (count)) - 1;
        }

        internal static System.Drawing.Color GetColorFrom2Bytes(byte one, byte two) {
            // Green's 5 bits straddle the bytes, with 2 from the low end of the first byte and 3
            // from the top of the second; shifting each 5-bit channel left by 3 gives 0 to 248.
            int R = Utilities.GetBits(one, 2, 5) << 3;
            int G1 = Utilities.GetBits(one, 0, 2) << 6;
            int G2 = Utilities.GetBits(two, 5, 3) << 3;
            int G = G1 + G2;
            int B = Utilities.GetBits(two, 0, 5) << 3;
            // The top bit of the first byte makes the colour either fully transparent (0) or
            // opaque (255).
            return System.Drawing.Color.FromArgb(Utilities.GetBits(one, 7, 1) * 255, R, G, B);
        }

        internal static string GetIntBinaryString(int n) {
            char[] bytes = new char[32];
            int index = 31;
            // Bit i is written to position 31 - i, so the leftmost character is the highest bit.
            for (int i = 0; i < 32; i++) {
                if ((n & (1 << i)) != 0) {
                    bytes[index] = '1';
                } else {
                    bytes[index] = '0';
                }
                index--;
            }
            return new string(bytes);
        }

        internal static string GetInt16BinaryString(short n) {
            char[] bytes = new char[16];
            int index = 15;
            // The short is widened to int, but only its low 16 bits are tested, so a negative
            // value shows a leading 1.
            for (int i = 0; i < 16; i++) {
                if ((n & (1 << i)) != 0) {
                    bytes[index] = '1';
                } else {
                    bytes[index] = '0';
                }
                index--;
            }
            return new string(bytes);
        }
    }
}
