/*
 * Status query of a note. Every flag after bConsulta_PDV is optional, and NFCe passes all of them
 * straight to ConsultaGeral.
 */
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.RequestPayload.Consulta;

namespace Client.BLL.Produtos
{
    public interface IConsulta
    {
        RetornoPadrao Consulta(DadosConsulta dadosConsulta, bool bConsulta_PDV, bool bSomente_Consulta = false,
            bool verificaProcessoIncompleto = true, bool consultaExterna = false, bool consultaGeral = false);
    }
}
