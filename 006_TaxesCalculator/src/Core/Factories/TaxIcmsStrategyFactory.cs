/*
 * Chooses the ICMS strategy for a CST code. A null or non-numeric code throws
 * NotSupportedException. CST51 gets TaxIcmsCst51Strategy, and any other numeric code gets
 * TaxIcmsStrategy.
 */
using MidaZa.Domain.Extensions;
using System;
using TaxesCalculator.Interfaces;
using TaxesCalculator.Models.Enums;
using TaxesCalculator.Strategy;

namespace TaxesCalculator.Core.Factories
{
    public static class TaxIcmsStrategyFactory
    {
        public static ITaxStrategy GetStrategy(string cst)
        {
            if (!int.TryParse(cst, out var _))
                throw new NotSupportedException($"ICMS strategy for CST {cst} not implemented.");

            return cst.ToEnum<IcmsTypes>() == IcmsTypes.CST51
                ? new TaxIcmsCst51Strategy()
                : new TaxIcmsStrategy();
        }
    }
}
