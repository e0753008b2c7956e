/*
 * Shared base for note records. The constructor sets the identifying CNPJ, number, series and
 * product id, which only subclasses can change afterwards. The status, timestamp, justification,
 * range-end and XML fields are publicly settable.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models
{
    [ExcludeFromCodeCoverage]
    public class NotaEntityBase
    {
        public string Cnpj { get; protected set; }

        public int Idproduto { get; protected set; }

        public NotaEntityBase(string cnpj, long numero, string serie, int idproduto, bool possuiAgendamento = false)
        {
            Cnpj = cnpj;
            Numero = numero;
            Serie = serie;
            Idproduto = idproduto;
            // NumeroInicial starts equal to Numero, while NumeroFinal is not set and stays 0 until
            // assigned. For example, numero 15 gives Numero 15, NumeroInicial 15 and NumeroFinal
            // 0.
            NumeroInicial = numero;

            PossuiAgendamento = possuiAgendamento;
        }

        public long Numero { get; protected set; }

        public long NumeroFinal { get; set; }

        public long NumeroInicial { get; set; }

        public bool PossuiAgendamento { get; set; }

        public string Serie { get; protected set; }

        public int StatusBelvitia { get; set; }

        public DateTimeOffset TimestampUtc { get; set; }

        public string XJust { get; set; }

        public string XmlDistribuicao { get; set; }

        public string XmlDistribuicaoEvento { get; set; }

        public string XmlLote { get; set; }

        public string XmlLoteCancelamento { get; set; }

        public string XmlRespostaSefaz { get; set; }

        public string XmlRespostaSefazCancelamento { get; set; }
    }
}
