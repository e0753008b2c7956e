/*
 * Builds the XML fragments of a CF-e cancellation request from the payload and emitter data. Every
 * fragment except infCFe is produced by turning a model into an XElement through the injected
 * transform; infCFe is built directly. The Generate methods are independent of one another, but
 * GenerateDestTag trims CNPJDest on the payload itself.
 */
using MidaZa.Domain.Interfaces.SefazXml;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Cancelamento;
using System.Xml.Linq;
using MidaZa.Domain.Models.SefazXmlPayload.Autorizacao;

namespace XmlFactory.Handlers
{
    public class XmlCfeCancelamentoElementFactory
    {
        private readonly DataEmissor _dataEmissor;
        private readonly DadosCfeCancelamento _payload;
        private readonly IBelvitiaTransform _transform;

        public XmlCfeCancelamentoElementFactory(DadosCfeCancelamento payload, DataEmissor emissor, IBelvitiaTransform transform)
        {
            _payload = payload;
            _dataEmissor = emissor;
            _transform = transform;
        }

        public XElement GenerateDestTag()
        {
            var dest = new DestCfe() { Cnpj = null, Cpf = null };

            // A blank or missing document yields a dest with neither Cnpj nor Cpf set.
            if (string.IsNullOrWhiteSpace(_payload.CNPJDest))
            {
                return _transform.SerializeEntityCfe(dest);
            }

            _payload.CNPJDest = _payload.CNPJDest.Trim();
            // After trimming, the length decides the field: 14 characters go to Cnpj and 11 go to
            // Cpf.
            if (_payload.CNPJDest.Length > 11)
            {
                dest.Cnpj = _payload.CNPJDest;
            }
            else
            {
                dest.Cpf = _payload.CNPJDest;
            }

            return _transform.SerializeEntityCfe(dest);
        }

        public XElement GenerateEmitTag()
        {
            var emit = new EmitCfe();

            return _transform.SerializeEntityCfe(emit);
        }

        public XElement GenerateIdeTag()
        {
            // NumeroCaixa is left-padded to three digits, so 7 becomes "007"; longer numbers are
            // kept whole, not cut.
            var ide = new IdeCfe
            {
                Cnpj = _dataEmissor.Pessoa.CNPJCPF,
                SignAC = _payload.SignAC,
                NumeroCaixa = _payload.NumeroCaixa.ToString().PadLeft(3, '0')
            };

            return _transform.SerializeEntityCfe(ide);
        }

        public XElement GenerateInfCFeTag()
        {
            var infCFE = new XElement("infCFe");
            // chCanc is the payload key with "CFe" prefixed.
            infCFE.Add(new XAttribute("chCanc", "CFe" + _payload.ChNFe));

            return infCFE;
        }

        public XElement GenerateTotalTag()
        {
            var total = new TotalCfe();

            return _transform.SerializeEntityCfe(total);
        }
    }
}
