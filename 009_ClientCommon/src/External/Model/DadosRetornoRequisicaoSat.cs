/*
 * Outcome of a SAT request: success flag, returned text and exception.
 */
using System;

namespace Client.Common.External.Model
{
    public class DadosRetornoRequisicaoSat
    {
        public bool bSucesso { get; set; }

        public string sRetorno { get; set; }

        public Exception ex { get; set; }
    }
}
