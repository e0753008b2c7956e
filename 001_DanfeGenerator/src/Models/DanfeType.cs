/*
 * Lists the DANFE layouts a factory can be asked to build, covering NFCe, NFe and CFe variants.
 */
namespace DanfeGenerator.Models
{
    public enum DanfeType
    {
        NFCeDanfe,
        NFCeDanfe56mm,
        NFCeDanfeEcologica,
        NFeDanfe,
        NFeDanfeSimplificado,
        NFeEtiquetaSC,
        CFeDanfe,
        CFeDanfe56mm,
        CFeDanfeCanc,
        CFeDanfeCanc56mm,
        NFeEtiqueta,
        NFeCancelamento,
        NFePaisagem
    }
}
