/*
 * Groups one Cupomfiscal with a list of Cuponsfiscais records.
 */
using System.Collections.Generic;

namespace Client.BLL.Models
{
    public class ListaIntegracaoSap
    {
        public Cupomfiscal cupomfiscal { get; set; }
        public List<Cuponsfiscais> cuponsfiscais { get; set; }
    }
}
