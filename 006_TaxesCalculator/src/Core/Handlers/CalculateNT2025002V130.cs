using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using TaxesCalculator.Core.Context;
using TaxesCalculator.Interfaces;
using TaxesCalculator.Models;

namespace TaxesCalculator.Core.Handlers
{
    /// <summary>
    /// Cálculo de impostos NF-e Conforme NOTA TÉCNICA 2025.002 versão 1.30
    /// </summary>
    public class CalculateNT2025002V130 : CalculateNT2025002Base, ICalculateNT
    {
        /// <summary>
        /// Adiciona diferimento referente ao CBS
        ///     Obs: Desde que exista o grupo com redução.
        /// </summary>
        /// <param name="grupoIbsCbs"></param>
        /// <param name="paymentContext"></param>
        public void AddCBSDiferimento(GrupoIbsCbs grupoIbsCbs, PaymentContext paymentContext)
        {
            if (grupoIbsCbs.GCBS.GDif != null)
            {
                var aliqEfetiva = paymentContext.PCBS;
                // When a reduction group exists, the effective rate after reduction replaces the
                // nominal rate in the deferral.
                if (grupoIbsCbs.GCBS.GRed != null)
                    aliqEfetiva = paymentContext.PAliqEfetCBS;
                GenerateCbsDif(grupoIbsCbs, paymentContext, aliqEfetiva);
            }
        }
        /// <summary>
        /// Adiciona diferimento referente ao IBS UF
        ///     Obs: Desde que exista o grupo com redução.
        /// </summary>
        /// <param name="grupoIbsCbs"></param>
        /// <param name="paymentContext"></param>
        public void AddIBSUFDiferimento(GrupoIbsCbs grupoIbsCbs, PaymentContext paymentContext)
        {
            if (grupoIbsCbs.GIBSUF.GDif != null)
            {
                var aliqEfetiva = paymentContext.PIBSUF;
                if (grupoIbsCbs.GIBSUF.GRed != null)
                    aliqEfetiva = paymentContext.PAliqEfetIBSUF;
                GenerateIbsUfDif(grupoIbsCbs, paymentContext, aliqEfetiva);
            }
        }

        /// <summary>
        /// Adiciona diferimento referente ao IBS Municipal
        ///     Obs: Desde que exista o grupo com redução.
        /// </summary>
        /// <param name="grupoIbsCbs"></param>
        /// <param name="paymentContext"></param>
        public void AddIBSMunDiferimento(GrupoIbsCbs grupoIbsCbs, PaymentContext paymentContext)
        {
            if (grupoIbsCbs.GIBSMun.GDif != null)
            {
                var aliqEfetiva = paymentContext.PIBSMun;
                if (grupoIbsCbs.GIBSMun.GRed != null)
                    aliqEfetiva = paymentContext.PAliqEfetIBSMun;
                GenerateIbsMunDif(grupoIbsCbs, paymentContext, aliqEfetiva);
            }
        }

        /// <summary>
        /// Adiciona/Sobrescreve o Estorno de crédito total no IBSCBSTot da NF-e.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="IBSCBSTotal"></param>
        public void AddEstornoCredTotal(IItemNFCe item, IBSCBSTot IBSCBSTotal)
        {
            // Item reversals accumulate across items into the invoice total, and the total is
            // rounded to 2 places after each addition. item.IBSCBS must not be null here.
            if (item.IBSCBS.gEstornoCred != null)
            {
                IBSCBSTotal.GEstornoCred = IBSCBSTotal.GEstornoCred ?? new GrupoEstornoCredito { vIBSEstCred = 0, vCBSEstCred = 0 };
                IBSCBSTotal.GEstornoCred.vIBSEstCred += item.IBSCBS.gEstornoCred.vIBSEstCred;
                IBSCBSTotal.GEstornoCred.vCBSEstCred += item.IBSCBS.gEstornoCred.vCBSEstCred;
                IBSCBSTotal.GEstornoCred.vIBSEstCred = IBSCBSTotal.GEstornoCred.vIBSEstCred.ToDouble(2);
                IBSCBSTotal.GEstornoCred.vCBSEstCred = IBSCBSTotal.GEstornoCred.vCBSEstCred.ToDouble(2);
            }
        }

        /// <summary>
        /// Devolve estrutura genérica, preenchendo/associando os campos correspondentes ao IBS e CBS respectivamente.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public GrupoIbsCbs GetCreditoPresumido(IItemNFCe item)
        {
            var dto = CreateGrupoIbsCbsDefault();
            // In 1.30, presumed credit lives in gCredPresOper instead of inside GIBSCBS.
            if (item.IBSCBS?.gCredPresOper != null)
            {
                dto.GIBSCredPres = item.IBSCBS.gCredPresOper.gIBSCredPres ?? new GrupoCredPres();
                dto.GCBSCredPres = item.IBSCBS.gCredPresOper.gCBSCredPres ?? new GrupoCredPres();
            }
            return dto;
        }

        /// <summary>
        /// Adiciona crédito presumido referente ao CBS na operação no objeto impostoIbsCbs.
        /// </summary>
        /// <param name="impostoIbsCbs"></param>
        /// <param name="paymentContext"></param>
        public void AddCBSCreditoPresumido(ImpostoIbsCbs impostoIbsCbs, PaymentContext paymentContext)
        {
            impostoIbsCbs.gCredPresOper = impostoIbsCbs.gCredPresOper ?? new GrupoCreditoPresumidoOperacao();
            impostoIbsCbs.gCredPresOper.gCBSCredPres = impostoIbsCbs.gCredPresOper.gCBSCredPres ?? new GrupoCredPres();
            impostoIbsCbs.gCredPresOper.gCBSCredPres.pCredPres = paymentContext.PCredPresCBS.ToDouble(4);
            // The base is still taken from GIBSCBS.VBC, so GIBSCBS must be set.
            impostoIbsCbs.gCredPresOper.gCBSCredPres.vCredPres = (impostoIbsCbs.GIBSCBS.VBC * (paymentContext.PCredPresCBS / 100)).ToDouble(2);
        }

        /// <summary>
        /// Adiciona crédito presumido referente ao IBS na operação no objeto impostoIbsCbs.
        /// </summary>
        /// <param name="impostoIbsCbs"></param>
        /// <param name="paymentContext"></param>
        public void AddIBSCreditoPresumido(ImpostoIbsCbs impostoIbsCbs, PaymentContext paymentContext)
        {
            impostoIbsCbs.gCredPresOper = impostoIbsCbs.gCredPresOper ?? new GrupoCreditoPresumidoOperacao();
            impostoIbsCbs.gCredPresOper.gIBSCredPres = impostoIbsCbs.gCredPresOper.gIBSCredPres ?? new GrupoCredPres();
            impostoIbsCbs.gCredPresOper.gIBSCredPres.pCredPres = paymentContext.PCredPresIBS.ToDouble(4);
            impostoIbsCbs.gCredPresOper.gIBSCredPres.vCredPres = (impostoIbsCbs.GIBSCBS.VBC * (paymentContext.PCredPresIBS / 100)).ToDouble(2);
        }

        /// <summary>
        /// Propriedades que não necessitam preenchimento são removidas do objeto IBSCBS do item.
        /// </summary>
        /// <param name="item"></param>
        public void NormalizeProperties(IItemNFCe item)
        {
            // Removes the 1.20 credit groups so only the 1.30 layout is emitted. Unlike 1.20, a
            // null item here throws.
            if (item.IBSCBS != null)
            {
                if (item.IBSCBS.GIBSCBS != null)
                {
                    item.IBSCBS.GIBSCBS.GIBSCredPres = null;
                    item.IBSCBS.GIBSCBS.GCBSCredPres = null;
                }
                item.IBSCBS.gCredPresIBSZFM = null;
            }
        }
    }
}
