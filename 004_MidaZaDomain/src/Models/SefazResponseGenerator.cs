/*
 * Builds SEFAZ-style reply XML locally: each builder interpolates values into an XML string, and
 * XDocumentHelper.Parse turns that string into an XDocument. Every reply writes tpAmb and the
 * state code as the enums' integer values. Its timestamp is the current UTC instant, converted for
 * that state by ToBrasilStateStandardTime and formatted by ToStandardFormat.
 * GetSpecificStatusXmlResponseAgendamento routes to the Inutilizacao or cancellation builder, and
 * callers use the other builders directly.
 */
using System;
using System.Xml.Linq;
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Helpers;

namespace MidaZa.Domain.Models
{
	public static class SefazResponseGenerator
	{
		/// <summary>
		/// Written into every reply's verAplic element, twice in the cancellation reply: once in
		/// the batch and once in its event.
		/// </summary>
		private const string verAplic = "fiscal-flow-evo-generator";

		/// <summary>
		/// Private, so reachable only through GetSpecificStatusXmlResponseAgendamento.
		/// </summary>
		private static XDocument XmlResponseCancelamento(string chNfe, SefazEnvironment environment, UfCode uf,
			string schemaVersion)
		{
			// The outer batch always reports cStat 128 with a fixed idLote. Its single inner event
			// always carries 999 and "Erro não catalogado" for chNfe, with tpEvento 110111 and
			// nSeqEvento 1.
			var responseString = $@"<retEnvEvento versao='{schemaVersion}' xmlns='http://www.portalfiscal.inf.br/nfe'>
									<idLote>000001469089792</idLote>
									<tpAmb>{(int)environment}</tpAmb>
									<verAplic>{verAplic}</verAplic>
									<cOrgao>{(int)uf}</cOrgao>
									<cStat>128</cStat>
									<xMotivo>Lote de Evento Processado</xMotivo>
									<retEvento versao='{schemaVersion}'>
										<infEvento>
											<tpAmb>{(int)environment}</tpAmb>
											<verAplic>{verAplic}</verAplic>
											<cOrgao>{(int)uf}</cOrgao>
											<cStat>{"999"}</cStat>
											<xMotivo>{"Erro não catalogado"}</xMotivo>
											<chNFe>{chNfe}</chNFe>
											<tpEvento>110111</tpEvento>
											<nSeqEvento>1</nSeqEvento>
											<dhRegEvento>{DateTimeOffset.UtcNow.ToBrasilStateStandardTime(uf).ToStandardFormat()}</dhRegEvento>
										</infEvento>
									</retEvento>
								</retEnvEvento>";

			return XDocumentHelper.Parse(responseString);
		}

		/// <summary>
		/// codStatus and descrStatus go in as given; unlike GetXmlResponseInutilizacao, a blank
		/// code is not replaced by 999.
		/// </summary>
		public static XDocument GetSpecificStatusXmlResponse(
			string codStatus,
			string descrStatus,
			SefazEnvironment environment,
			UfCode uf,
			string schemaVersion)
		{
			var responseString = $@"
                <retEnviNFe versao='{schemaVersion}' xmlns='http://www.portalfiscal.inf.br/nfe' xmlns:ns0='http://www.w3.org/2000/09/xmldsig#'>
	                <tpAmb>{(int)environment}</tpAmb>
	                <verAplic>{verAplic}</verAplic>
	                <cStat>{codStatus}</cStat>
	                <xMotivo>{descrStatus}</xMotivo>
	                <cUF>{(int)uf}</cUF>
	                <dhRecbto>{DateTimeOffset.UtcNow.ToBrasilStateStandardTime(uf).ToStandardFormat()}</dhRecbto>
                </retEnviNFe>";

			return XDocumentHelper.Parse(responseString);
		}

		/// <summary>
		/// cnpj is read only on the Inutilizacao branch and chNfe only on the other branch, so the
		/// argument that branch ignores can hold anything.
		/// </summary>
		public static XDocument GetSpecificStatusXmlResponseAgendamento(
			string cnpj,
			string chNfe,
			SefazEnvironment environment,
			UfCode uf,
			string schemaVersion,
			SefazAction sefazAction)
		{
			// Any action other than Inutilizacao falls through to the cancellation reply.
			return sefazAction == SefazAction.Inutilizacao
				? GetXmlResponseInutilizacao(cnpj, "999", "Erro não catalogado", environment, uf, schemaVersion)
				: XmlResponseCancelamento(chNfe, environment, uf, schemaVersion);
		}

		/// <summary>
		/// Same shape as GetSpecificStatusXmlResponse, with the code fixed at 999 and the text
		/// "Erro não catalogado".
		/// </summary>
		public static XDocument GetUnknowStatusXmlResponse(
			SefazEnvironment environment,
			UfCode uf,
			string schemaVersion)
		{
			var responseString = $@"
                <retEnviNFe versao='{schemaVersion}' xmlns='http://www.portalfiscal.inf.br/nfe' xmlns:ns0='http://www.w3.org/2000/09/xmldsig#'>
	                <tpAmb>{(int)environment}</tpAmb>
	                <verAplic>{verAplic}</verAplic>
	                <cStat>{"999"}</cStat>
	                <xMotivo>{"Erro não catalogado"}</xMotivo>
	                <cUF>{(int)uf}</cUF>
	                <dhRecbto>{DateTimeOffset.UtcNow.ToBrasilStateStandardTime(uf).ToStandardFormat()}</dhRecbto>
                </retEnviNFe>";

			return XDocumentHelper.Parse(responseString);
		}

		public static XDocument GetXmlResponseInutilizacao(
			string cnpj,
			string codStatus,
			string descrStatus,
			SefazEnvironment environment,
			UfCode uf,
			string schemaVersion)
		{
			// A null, empty or whitespace code becomes 999 and also overwrites descrStatus, so
			// ("", "Ok") yields 999 with "Erro não catalogado". A non-blank code keeps descrStatus
			// as passed.
			if (string.IsNullOrWhiteSpace(codStatus))
			{
				codStatus = "999";
				descrStatus = "Erro não catalogado";
			}

			// The model is fixed at 65, and the CNPJ comes straight from the argument.
			var responseString = $@"<retInutNFe versao='{schemaVersion}' xmlns='http://www.portalfiscal.inf.br/nfe'>
	                                 <infInut>
		                                 <tpAmb>{(int)environment}</tpAmb>
		                                 <verAplic>{verAplic}</verAplic>
		                                 <cStat>{codStatus}</cStat>
		                                 <xMotivo>{descrStatus}</xMotivo>
		                                 <cUF>{(int)uf}</cUF>
		                                 <CNPJ>{cnpj}</CNPJ>
		                                 <mod>65</mod>
		                                 <dhRecbto>{DateTimeOffset.UtcNow.ToBrasilStateStandardTime(uf).ToStandardFormat()}</dhRecbto>
	                                 </infInut>
                                 </retInutNFe>";

			return XDocumentHelper.Parse(responseString);
		}
	}
}
