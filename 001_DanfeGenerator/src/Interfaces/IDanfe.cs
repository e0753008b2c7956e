/*
 * Contract for a renderer turning DadosDanfe into finished report bytes.
 */
using DanfeGenerator.Models;

namespace DanfeGenerator.Interfaces
{
    public interface IDanfe
    {
        byte[] GetReportBytes(DadosDanfe dadosDanfe);
    }
}
