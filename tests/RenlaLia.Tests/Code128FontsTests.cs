using Xunit;

namespace RenlaLia.Tests
{
    /// <summary>
    /// Expected strings are worked out by hand: start value + sum of value x position, mod 103.
    /// A, B and C write the check value as six bar characters (bar 179 + width, space 183 + width).
    /// </summary>
    public class Code128FontsTests
    {
        [Fact]
        public void Code128AWritesControlCharactersAsTheirValues()
        {
            // 103 + 33*1 + 73*2 = 282, 282 % 103 = 76 = 221114; '\t' is value 73, printed 'i'.
            Assert.Equal("\u00CBAi\u00B5\u00B9\u00B4\u00B8\u00B4\u00BB\u00CE", Code128Fonts.Code128A("A\t"));
        }

        [Fact]
        public void Code128BWritesSpaceAs232()
        {
            // 104 + 65*1 + 0*2 + 66*3 = 367, 367 % 103 = 58 = 312311.
            Assert.Equal("\u00CCa\u00E8b\u00B6\u00B8\u00B5\u00BA\u00B4\u00B8\u00CE", Code128Fonts.Code128B("a b"));
        }

        [Fact]
        public void Code128CInsertsLeadingZeroAndMapsPairs()
        {
            // Pairs 01, 97, 00 print as 33, 229, 232; 105 + 1*1 + 97*2 + 0*3 = 300, 300 % 103 = 94 = 131141.
            Assert.Equal("\u00CD!\u00E5\u00E8\u00B4\u00BA\u00B4\u00B8\u00B7\u00B8\u00CE", Code128Fonts.Code128C("19700", true));
        }

        [Fact]
        public void Code128AutoSwitchesToCForDigits()
        {
            // 104 + 40 + 69*2 + 76*3 + 76*4 + 79*5 + 0*6 + 99*7 + 12*8 + 34*9 = 2304, 2304 % 103 = 38.
            Assert.Equal("\u00CCHello\u00E8\u00E7,BF\u00CE", Code128Fonts.Code128Auto("Hello 1234"));
        }

        [Fact]
        public void SubsetsGiveEmptyForWhatTheyCannotHold()
        {
            Assert.Equal("", Code128Fonts.Code128A("Ab"));
            Assert.Equal("", Code128Fonts.Code128B("A\tB"));
            Assert.Equal("", Code128Fonts.Code128C("12a4", true));
            Assert.Equal("", Code128Fonts.Code128C("123"));
            // Arabic-Indic digits pass char.IsDigit but not Convert.ToInt32.
            Assert.Equal("", Code128Fonts.Code128Auto("\u0661\u0662\u0663\u0664"));
        }

        [Theory]
        // A leading control character starts in A; one B character is shifted: 103 + 73 + 98*2 + 65*3 = 567 -> 52.
        [InlineData("\ta", "\u00CBi\u00E6aT\u00CE")]
        // Two B characters switch to B: 103 + 73 + 100*2 + 65*3 + 66*4 = 835 -> 11.
        [InlineData("\tab", "\u00CBi\u00C8ab+\u00CE")]
        // One control character in B is shifted: 104 + 65 + 98*2 + 73*3 + 66*4 = 848 -> 24.
        [InlineData("a\tb", "\u00CCa\u00E6ib8\u00CE")]
        // An odd run writes one digit, then switches to C: 104 + 33 + 17*2 + 99*3 + 23*4 + 45*5 = 785 -> 64.
        [InlineData("A12345", "\u00CCA1\u00E77M`\u00CE")]
        // An even C run switches back for letters: 105 + 12 + 34*2 + 100*3 + 65*4 + 66*5 = 1075 -> 45.
        [InlineData("1234ab", "\u00CD,B\u00C8abM\u00CE")]
        // An odd C run switches back for its last digit: 105 + 12 + 68 + 300 + 21*4 + 65*5 + 66*6 = 1290 -> 54.
        [InlineData("12345ab", "\u00CD,B\u00C85abV\u00CE")]
        // Empty input: start B, 104 % 103 = 1.
        [InlineData("", "\u00CC!\u00CE")]
        public void Code128AutoSwitchesAndShifts(string input, string expected)
        {
            Assert.Equal(expected, Code128Fonts.Code128Auto(input));
        }
    }
}
