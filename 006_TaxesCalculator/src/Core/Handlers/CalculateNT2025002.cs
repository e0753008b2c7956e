using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using TaxesCalculator.Core.Context;
using TaxesCalculator.Interfaces;
using TaxesCalculator.Models;

namespace TaxesCalculator.Core.Handlers
{

    /// <summary>
    /// Shared helpers for the 2025.002 handlers. Deferral value is VBC × rate% × deferral%, rounded
    /// to 2 places. For example, VBC 1000 × 0.9% × 40% gives 3.60.
    /// </summary>
    public abstract class CalculateNT2025002Base
    {
        protected static GrupoIbsCbs CreateGrupoIbsCbsDefault() =>
            new GrupoIbsCbs
            {
                GIBSCredPres = new GrupoCredPres(),
                GCBSCredPres = new GrupoCredPres(),
            };

        protected static void GenerateCbsDif(GrupoIbsCbs grupoIbsCbs, PaymentContext paymentContext, double aliqEfetiva) =>
            grupoIbsCbs.GCBS.GDif = new GrupoValoresDiferenciados
            {
                pDif = paymentContext.PDifCBS.ToDouble(4),
                vDif = (grupoIbsCbs.VBC * (aliqEfetiva / 100) * (paymentContext.PDifCBS / 100)).ToDouble(2)
            };
        protected static void GenerateIbsMunDif(GrupoIbsCbs grupoIbsCbs, PaymentContext paymentContext, double aliqEfetiva) =>
            grupoIbsCbs.GIBSMun.GDif = new GrupoValoresDiferenciados
            {
                pDif = paymentContext.PDifMun.ToDouble(4),
                vDif = (grupoIbsCbs.VBC * (aliqEfetiva / 100) * (paymentContext.PDifMun / 100)).ToDouble(2)
            };
        protected static void GenerateIbsUfDif(GrupoIbsCbs grupoIbsCbs, PaymentContext paymentContext, double aliqEfetiva) =>
            grupoIbsCbs.GIBSUF.GDif = new GrupoValoresDiferenciados
            {
                pDif = paymentContext.PDifUF.ToDouble(4),
                vDif = (grupoIbsCbs.VBC * (aliqEfetiva / 100) * (paymentContext.PDifUF / 100)).ToDouble(2)
            };
    }

    /// <summary>
    /// Cálculo de impostos NF-e Conforme NOTA TÉCNICA 2025.002 versão 1.20
    /// </summary>
    public class CalculateNT2025002V120 : CalculateNT2025002Base, ICalculateNT
    {
        /// <summary>
        /// Adiciona diferimento referente ao CBS
        /// </summary>
        /// <param name="grupoIbsCbs"></param>
        /// <param name="paymentContext"></param>
        public void AddCBSDiferimento(GrupoIbsCbs grupoIbsCbs, PaymentContext paymentContext)
        {
            // A deferral value is generated only when a deferral group already exists. In this
            // version the full CBS rate is always used, even if a reduction group is present.
            if (grupoIbsCbs.GCBS.GDif != null)
                GenerateCbsDif(grupoIbsCbs, paymentContext, paymentContext.PCBS);
        }
        /// <summary>
        /// Adiciona diferimento referente ao IBS UF
        /// </summary>
        /// <param name="grupoIbsCbs"></param>
        /// <param name="paymentContext"></param>
        public void AddIBSUFDiferimento(GrupoIbsCbs grupoIbsCbs, PaymentContext paymentContext)
        {
            if (grupoIbsCbs.GIBSUF.GDif != null)
                GenerateIbsUfDif(grupoIbsCbs, paymentContext, paymentContext.PIBSUF);
        }

        /// <summary>
        /// Adiciona diferimento referente ao IBS Municipal
        /// </summary>
        /// <param name="grupoIbsCbs"></param>
        /// <param name="paymentContext"></param>
        public void AddIBSMunDiferimento(GrupoIbsCbs grupoIbsCbs, PaymentContext paymentContext)
        {
            if (grupoIbsCbs.GIBSMun.GDif != null)
                GenerateIbsMunDif(grupoIbsCbs, paymentContext, paymentContext.PIBSMun);
        }

        /// <summary>
        /// Adiciona/Sobrescreve o Estorno de crédito total no IBSCBSTot da NF-e
        /// </summary>
        /// <param name="item"></param>
        /// <param name="IBSCBSTotal"></param>
        public void AddEstornoCredTotal(IItemNFCe item, IBSCBSTot IBSCBSTotal) =>
            IBSCBSTotal.GEstornoCred = null;

        /// <summary>
        /// Devolve estrutura genérica, preenchendo/associando os campos correspondentes ao IBS e CBS respectivamente.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public GrupoIbsCbs GetCreditoPresumido(IItemNFCe item)
        {
            var dto = CreateGrupoIbsCbsDefault();
            // Presumed credit is read from the GIBSCBS group in this version. If a group is
            // absent, an empty group is returned so callers never get null.
            if (item.IBSCBS?.GIBSCBS != null)
            {
                dto.GIBSCredPres = item.IBSCBS.GIBSCBS.GIBSCredPres ?? new GrupoCredPres();
                dto.GCBSCredPres = item.IBSCBS.GIBSCBS.GCBSCredPres ?? new GrupoCredPres();
            }
            return dto;
        }

        /// <summary>
        /// Adiciona crédito presumido referente ao CBS no objeto impostoIbsCbs.
        /// </summary>
        /// <param name="impostoIbsCbs"></param>
        /// <param name="paymentContext"></param>
        public void AddCBSCreditoPresumido(ImpostoIbsCbs impostoIbsCbs, PaymentContext paymentContext)
        {
            var grupoIbsCbs = impostoIbsCbs.GIBSCBS;
            grupoIbsCbs.GCBSCredPres = grupoIbsCbs.GCBSCredPres ?? new GrupoCredPres();
            grupoIbsCbs.GCBSCredPres.pCredPres = paymentContext.PCredPresCBS.ToDouble(4);
            // Presumed credit is VBC × rate%. For example, VBC 500 × 1% gives 5.00.
            grupoIbsCbs.GCBSCredPres.vCredPres = (grupoIbsCbs.VBC * (paymentContext.PCredPresCBS / 100)).ToDouble(2);
        }

        /// <summary>
        /// Adiciona crédito presumido referente ao IBS no objeto impostoIbsCbs.
        /// </summary>
        /// <param name="impostoIbsCbs"></param>
        /// <param name="paymentContext"></param>
        public void AddIBSCreditoPresumido(ImpostoIbsCbs impostoIbsCbs, PaymentContext paymentContext)
        {
            var grupoIbsCbs = impostoIbsCbs.GIBSCBS;
            grupoIbsCbs.GIBSCredPres = grupoIbsCbs.GIBSCredPres ?? new GrupoCredPres();
            grupoIbsCbs.GIBSCredPres.pCredPres = paymentContext.PCredPresIBS.ToDouble(4);
            grupoIbsCbs.GIBSCredPres.vCredPres = (grupoIbsCbs.VBC * (paymentContext.PCredPresIBS / 100)).ToDouble(2);
        }

        /// <summary>
        /// Propriedades que não necessitam preenchimento são removidas do objeto IBSCBS do item.
        /// </summary>
        /// <param name="item"></param>
        public void NormalizeProperties(IItemNFCe item)
        {
            // Clears the fields that belong to the 1.30 layout, so they are not emitted under
            // 1.20.
            if (item?.IBSCBS != null)
            {
                item.tpCredPresIBSZFM = null;
                item.IBSCBS.IndDoacao = null;
                item.IBSCBS.gAjusteCompet = null;
                item.IBSCBS.gEstornoCred = null;
                item.IBSCBS.gCredPresOper = null;
            }
        }
    }
}
