using BeldeDor.WPF.ZaoJia.Common.Extensions;
using Xunit;

namespace WpfLibraries.Tests
{
    /// <summary>The amount helpers the WPF program calls as extensions on its figures.</summary>
    public class AmountTests
    {
        [Fact]
        public void RoundsHalfAwayFromZero()
        {
            // Midpoints round away from zero. Decimal.Round's default, round-half-to-even, would
            // give 2.34.
            Assert.Equal(2.35m, 2.345m.Round(2));
            Assert.Equal(-2.35m, (-2.345m).Round(2));
            // 2.5 goes to 3, where half-to-even gives 2.
            Assert.Equal(3m, 2.5m.Round(0));
            // Negative digits leave the value as it is.
            Assert.Equal(1.23456m, 1.23456m.Round(-1));
        }

        [Fact]
        public void TextThatIsNoNumberCountsAsZero()
        {
            Assert.Equal(12.5m, "12.5".StringToDecimal());
            // Text that is no number gives 0, not an exception.
            Assert.Equal(0m, "十二".StringToDecimal());
            Assert.Equal(0, "".StringToInt());
        }
    }
}
