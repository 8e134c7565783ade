using System;
using Xunit;

namespace Libraries.Tests
{
    public class CalcEngineTests
    {
        [Fact]
        public void EvaluatesDecimalFormula()
        {
            var ce = new CalcEngine.CalcEngine();
            Assert.Equal(-2.235025m, (decimal)ce.Evaluate("(1.1*0.9+2)^2/-4"));
            Assert.Equal(-8m, (decimal)ce.Evaluate("-2^3"));
            Assert.Equal(0.5m, (decimal)ce.Evaluate("2^-1"));
            Assert.Equal(7m, (decimal)ce.Evaluate(" 1 + 2 * 3 "));
        }

        [Theory]
        [InlineData("2*x")]
        [InlineData("(1+2")]
        [InlineData("1+")]
        [InlineData("1/0")]
        public void ThrowsOnWhatIsNoFormula(string formula)
        {
            Assert.ThrowsAny<Exception>(() => new CalcEngine.CalcEngine().Evaluate(formula));
        }
    }
}
