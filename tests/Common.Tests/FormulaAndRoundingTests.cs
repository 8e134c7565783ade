/*
 * Tests for the formula engine, the decimal rounding extension, the count formatting and the
 * string helpers, each checked against worked values. Calcengine is expected to accept full-width
 * brackets and unit suffixes, and to give zero for a formula it cannot evaluate.
 */
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Common.CalExpression;
using System.Threading;
using Xunit;

namespace Common.Tests
{
    public class FormulaAndRoundingTests
    {
        [Fact]
        public void EvaluatesAFormulaAndGivesZeroForABadOne()
        {
            var engine = new Calcengine();
            Assert.Equal(0.99m, engine.Evaluate("1.1*0.9"));
            // Full-width brackets and the trailing unit 米 are accepted: (2+3)*2 = 10.
            Assert.Equal(10m, engine.Evaluate("（2+3）*2米"));
            // The unknown variable x makes the formula fail, which yields 0 rather than an
            // exception.
            Assert.Equal(0m, engine.Evaluate("2*x"));
        }

        [Fact]
        public void EvaluatesAFormulaWithBracketsUnitsAndOperators()
        {
            // A formula it can't evaluate shows a modal error dialog, so it runs on a thread of its own.
            decimal result = 0;
            var thread = new Thread(() => result = new Calcengine().EvaluateComplex("2*（3+4）米-1")) { IsBackground = true };
            thread.Start();
            Assert.True(thread.Join(30000), "the formula was refused");
            // 2*(3+4)-1 = 13, with the same bracket and unit handling as Evaluate.
            Assert.Equal(13m, result);
        }

        [Fact]
        public void ReplacesEachOccurrenceOfAVariableInAFormula()
        {
            var engine = new Calcengine();
            Assert.Equal("(5+1)*5", engine.ReplaceCalcString("(_P_ParentGcl+1)*_P_ParentGcl", "_P_ParentGcl", "5"));
        }

        [Fact]
        public void RoundsHalfAwayFromZero()
        {
            // Half away from zero: 0.065 goes to 0.07, where banker's rounding would give 0.06.
            Assert.Equal(0.07m, 0.065m.Round(2));
            Assert.Equal(-0.07m, (-0.065m).Round(2));
            Assert.Equal(3m, 2.5m.Round(0));
            // A negative digit count leaves the value unchanged.
            Assert.Equal(1.23456m, 1.23456m.Round(-1));
        }

        [Fact]
        public void RoundsAFractionalCountUpWhenTheRoundUpIsAccepted()
        {
            // 2.3 of the unit 根 is expected to come back as 3.
            Assert.Equal(3m, BeldeDor.Win.ZaoJia.Common.ClsQiTa.GetGCLFormat(2.3m, "根", false));
        }

        [Fact]
        public void StringHelpersAreCalledAsExtensions()
        {
            Assert.Equal("× 10", "× 1000".Left(4));
            Assert.Equal("00", "× 1000".Right(2));
            Assert.Equal(12.5m, "12.5".StringToDecimal());
            // A string that is not a number converts to 0.
            Assert.Equal(0, "abc".StringToInt());
        }
    }
}
