/*
 * Operations that PaymentContext and the IBS and CBS strategies receive. CreateContext calls
 * GetCreditoPresumido, then NormalizeProperties. GetCreditoPresumido must return a group with
 * GIBSCredPres and GCBSCredPres set, because their pCredPres is read unchecked.
 */
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using NCalc;
using TaxesCalculator.Core.Context;


namespace TaxesCalculator.Interfaces
{
    public interface ICalculateNT
    {
        void AddCBSCreditoPresumido(ImpostoIbsCbs impostoIbsCbs, PaymentContext paymentContext);
        void AddCBSDiferimento(GrupoIbsCbs grupoIbsCbs, PaymentContext paymentContext);
        void AddEstornoCredTotal(IItemNFCe item, IBSCBSTot IBSCBSTotal);
        void AddIBSCreditoPresumido(ImpostoIbsCbs impostoIbsCbs, PaymentContext paymentContext);
        void AddIBSMunDiferimento(GrupoIbsCbs grupoIbsCbs, PaymentContext paymentContext);
        void AddIBSUFDiferimento(GrupoIbsCbs grupoIbsCbs, PaymentContext paymentContext);
        GrupoIbsCbs GetCreditoPresumido(IItemNFCe item);
        void NormalizeProperties(IItemNFCe item);
    }
}
