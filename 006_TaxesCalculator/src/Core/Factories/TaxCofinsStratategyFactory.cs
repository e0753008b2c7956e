/*
 * Chooses the COFINS strategy for a CST code. A null or non-numeric code throws
 * NotSupportedException. CST03 gets TaxCofinsQtdeStrategy, and any other numeric code gets
 * TaxCofinsStrategy.
 */
using MidaZa.Domain.Extensions;
using System;
using TaxesCalculator.Interfaces;
using TaxesCalculator.Models.Enums;
using TaxesCalculator.Strategy;

namespace TaxesCalculator.Core.Factories
{
    public static class TaxCofinsStratategyFactory
    {
        public static ITaxStrategy GetStrategy(string cst)
        {
            if (!int.TryParse(cst, out var _))
                throw new NotSupportedException($"COFINS strategy for CST {cst} not implemented.");

            return cst.ToEnum<IcmsTypes>() == IcmsTypes.CST03
                ? new TaxCofinsQtdeStrategy()
                : new TaxCofinsStrategy();
        }
    }
}
