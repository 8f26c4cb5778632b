using Xunit;
using ZallaRen.Numerical;

namespace Belnetor.Tests.Core
{
    // Rate/discount-factor conversions used by the yield curve and zero rate calculations.
    public class FinancialTests
    {
        [Fact]
        public void SimpleAndEffectiveRatesConvertThroughTheDiscountFactor()
        {
            // 4% simple over 91/360 years discounts by 1 / (1 + 0.04 * 91/360).
            double time = 91 / 360d;
            double factor = Financial.SimpleRateToDiscountFactor(0.04, time);
            Assert.Equal(1 / (1 + 0.04 * time), factor, 12);
            Assert.Equal(0.04, Financial.DiscountFactorToSimpleRate(factor, time), 12);

            double effective = Financial.SimpleToEffectiveRate(0.04, time);
            Assert.Equal(factor, Financial.EffectiveRateToDiscountFactor(effective, time), 12);
            Assert.Equal(effective, Financial.DiscountFactorToEffectiveRate(factor, time), 12);
            // Compounding a short simple rate to a year gives a slightly higher effective rate.
            Assert.True(effective > 0.04);
        }
    }
}
