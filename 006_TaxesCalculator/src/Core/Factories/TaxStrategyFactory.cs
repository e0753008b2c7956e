/*
 * Maps a TaxType to the strategy that computes it. ICMS, PIS and COFINS go to their own factories,
 * chosen by the matching code in the CstTaxGroup. The IBS and CBS strategies receive the
 * ICalculateNT. The other listed types get a new parameterless strategy on each call.
 */
using System;
using MidaZa.Domain.Models;
using TaxesCalculator.Interfaces;
using TaxesCalculator.Models;
using TaxesCalculator.Strategy;

namespace TaxesCalculator.Core.Factories
{
    public static class TaxStrategyFactory
    {
        /// <summary>
        /// cst is read only for ICMS, PIS and COFINS and must be non-null there; calculateNT is
        /// passed on only for IBS and CBS.
        /// </summary>
        public static ITaxStrategy GetStrategy(TaxType taxType, CstTaxGroup cst, ICalculateNT calculateNT)
        {

            switch (taxType)
            {
                case TaxType.ICMS:
                    return TaxIcmsStrategyFactory.GetStrategy(cst.CstIcms);
              
                case TaxType.ICMSFCP:
                    return new TaxIcmsFcpStrategy();
              
                case TaxType.ICMSSTFCP:
                    return new TaxIcmsFcpStStrategy();
              
                case TaxType.ICMSEFET:
                    return new TaxIcmsEfetStrategy();
              
                case TaxType.ICMSDESON:
                    return new TaxIcmsDesonStrategy();
              
                case TaxType.ICMSST:
                    return new TaxIcmsStStrategy();
              
                case TaxType.ICMSUFDEST:
                    return new TaxIcmsUFDestStrategy();
              
                case TaxType.ICMSFCPUFDEST:
                   
                    return new TaxIcmsFcpUFDestStrategy();
                case TaxType.IPI:
                    return new TaxIpiStrategy();
                    
                case TaxType.PIS:
                    return TaxPisStratategyFactory.GetStrategy(cst.CstPis);
                   
                case TaxType.PIS_ST:
                    return new TaxPisStStrategy();
                
                case TaxType.COFINS:
                
                    return TaxCofinsStratategyFactory.GetStrategy(cst.CstCofins);

                case TaxType.COFINS_ST:
                    return new TaxCofinsStStrategy();

                case TaxType.CRED_SN:
                    return new TaxCredSnStrategy();

              
                case TaxType.IS:
                    return new TaxIsStrategy();

                case TaxType.IBS:
                    return new TaxIbsStrategy(calculateNT);       
                case TaxType.CBS:
                    return new TaxCbsStrategy(calculateNT);  

                // Any TaxType without a case throws NotSupportedException naming that type.
                default:
                    throw new NotSupportedException($"Strategy for {taxType} not implemented.");
            }

        }
    }
}
