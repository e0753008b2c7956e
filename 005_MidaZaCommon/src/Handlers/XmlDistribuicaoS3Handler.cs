/*
 * Works out the S3 location for one distributed fiscal XML document. The constructor parses the
 * XML once and fixes the bucket kind. GetUploadDataToS3Repository then reads the access key, the
 * issuer CNPJ and the year and month from that document, resolves the bucket name and environment
 * through the cache, and returns the key prefix, the access key and a pipe-delimited export path.
 * Which elements supply the key and the date depends on the bucket kind and on whether the
 * document is an inutilização or an event record. All state is set in the constructor and only
 * read afterwards.
 */
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Helpers;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Linq;
using static MidaZa.Domain.Extensions.ConfigExtensions;
using static MidaZa.Domain.Extensions.DateTimeExtensions;
using static MidaZa.Domain.Extensions.StringExtensions;
using static MidaZa.Domain.Extensions.XDocumentExtensions;

namespace MidaZa.Common.Handlers
{
    public sealed class XmlDistribuicaoS3Handler
    {
        private const string ChNfeTag = "chNFe";
        private const string CnpjAttributte = "CNPJ";
        private const string DhRecbtoTag = "dhRecbto";
        private const string EnvironmentName = "MidaZa";
        private const string FormatMonth = "MM";
        private const string FormatYear = "yyyy";
        private const string IdAttributte = "Id";
        private const string InutNfeTag = "inutNFe";
        private const string NfeAttributte = "NFe";
        private const string ProcEventoTag = "procEventoNFe";
        private const string RetInutNfeTag = "retInutNFe";
        /// <summary>
        /// Only Distribuicao, Rejection and Cancellation have entries; the indexer lookup in
        /// GetUploadDataToS3Repository throws KeyNotFoundException for any other bucket type given
        /// to the constructor.
        /// </summary>
        private readonly Dictionary<BucketType, ParametroConfigBase> _bucketNames;
        private readonly BucketType _bucketType;
        private readonly ICache _cache;
        private readonly XDocument _xmlDistribuicao;

        /// <summary>
        /// Takes a two-digit year from access-key characters 2-3 and the month from 4-5, with the
        /// century taken from the current local year. A key beginning 352407, run in 2025, gives
        /// ano 2024 and mes 07. A key shorter than six characters throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static (string Ano, string Mes) GetMesAnoFromChaveAcesso(string chaveAcesso)
        {
            string ano = $"{DateTime.Now.ToString(FormatYear)[..2]}{chaveAcesso.Substring(2, 2)}";
            string mes = chaveAcesso.Substring(4, 2);
            return (ano, mes);
        }

        private static string GetXmlExportPath(string bucketName, string bucketEnvironment, string rootPathKeyAccess, string chaveAcesso)
        {
            // Path layout is "1|bucket|env|cnpj/yyyy/MM|key|true->MidaZa"; XmlExportPathHandler
            // reads fields from it by position, so the order and separators must stay in step with
            // it.
            string xmlExportPath = $"1|{bucketName}|{bucketEnvironment}|{rootPathKeyAccess}|{chaveAcesso}|{true.ToString().ToLower()}->{EnvironmentName}";
            return xmlExportPath;
        }

        private (string ChaveAcesso, string Cnpj, string Ano, string Mes) GetNotaInformation()
        {
            // Uses the first element named CNPJ in document order; if there is none, cnpj is null
            // and the S3 prefix gets an empty first segment.
            var cnpj = _xmlDistribuicao.GetFirstElementByName(CnpjAttributte)?.Value;
            var isDistribuicaoEvento = _xmlDistribuicao?.GetFirstElementByName(ProcEventoTag) != null;

            // The rejection bucket uses its own rules and never checks for an event document;
            // every other bucket kind follows the final-status rules.
            if (BucketType.Rejection.Equals(_bucketType))
            {
                var rejection = GetNotaInformationRejection();
                return (rejection.ChaveAcesso, cnpj, rejection.Ano, rejection.Mes);
            }

            var (chaveAcesso, ano, mes) = GetNotaInformationFinalStatus(isDistribuicaoEvento);

            return (chaveAcesso, cnpj, ano, mes);
        }

        private (string ChaveAcesso, string Ano, string Mes) GetNotaInformationFinalStatus(bool isDistribuicaoEvento)
        {
            string chaveAcesso;
            string ano;
            string mes;

            // Inutilização return: year and month come from the last dhRecbto element, parsed with
            // the configured culture and converted by ToOfficialBrasilStandardTime, and the key is
            // the first Id attribute with every "ID" removed.
            if (_xmlDistribuicao?.GetFirstElementByName(RetInutNfeTag) != null)
            {
                var convertedDateTime = DateTimeOffset.Parse(_xmlDistribuicao.GetLastElementByName(DhRecbtoTag).Value, GetCultureInfo()).ToOfficialBrasilStandardTime();

                chaveAcesso = _xmlDistribuicao.GetFirstAttributeByName(IdAttributte).Value.Replace(IdAttributte.ToUpper(), "");
                ano = convertedDateTime.ToString(FormatYear);
                mes = convertedDateTime.ToString(FormatMonth);

                return (chaveAcesso, ano, mes);
            }

            // Event documents carry the key in a chNFe element; otherwise the key is the Id
            // attribute with every case-sensitive "NFe" removed. In both cases the year and month
            // come from the key.
            if (isDistribuicaoEvento)
            {
                chaveAcesso = _xmlDistribuicao.GetFirstElementByName(ChNfeTag).Value;
            }
            else
            {
                chaveAcesso = _xmlDistribuicao.GetFirstAttributeByName(IdAttributte).Value.Replace(NfeAttributte, "");
            }

            (ano, mes) = GetMesAnoFromChaveAcesso(chaveAcesso);
            return (chaveAcesso, ano, mes);
        }

        private (string ChaveAcesso, string Ano, string Mes) GetNotaInformationRejection()
        {
            string chaveAcesso;
            string ano;
            string mes;

            // An inutilização request in the rejection bucket has no receipt date read, so the
            // folder's year and month come from the current UTC time converted by
            // ToOfficialBrasilStandardTime, not from the document.
            if (_xmlDistribuicao?.GetFirstElementByName(InutNfeTag) != null)
            {
                chaveAcesso = _xmlDistribuicao.GetFirstAttributeByName(IdAttributte).Value.Replace(IdAttributte.ToUpper(), "");
                var convertDate = DateTimeOffset.UtcNow.ToOfficialBrasilStandardTime();

                ano = convertDate.ToString(FormatYear);
                mes = convertDate.ToString(FormatMonth);

                return (chaveAcesso, ano, mes);
            }

            chaveAcesso = _xmlDistribuicao.GetFirstAttributeByName(IdAttributte).Value.Replace(NfeAttributte, "");
            (ano, mes) = GetMesAnoFromChaveAcesso(chaveAcesso);
            return (chaveAcesso, ano, mes);
        }

        public async Task<(string S3KEY, string chaveAcesso, string xmlExportPath)> GetUploadDataToS3Repository()
        {
            var (ChaveAcesso, Cnpj, Ano, Mes) = GetNotaInformation();
            // Makes two cache reads per call: the bucket name for the kind chosen at construction,
            // and the shared environment.
            var bucketNameParameter = await _cache.GetParametroAntigoAsync(_bucketNames[_bucketType]);
            var bucketEnvironment = await _cache.GetParametroAntigoAsync(ParametroConfigBase.AsBucketEnviroment());
            // Example: bucket b, environment e, CNPJ 123, year 2024 and month 07 give prefix
            // b/e/123/2024/07 and export path 1|b|e|123/2024/07|KEY|true->MidaZa.
            var rootPathKeyAccess = $"{Cnpj}/{Ano}/{Mes.ToString().PadLeft(2, '0')}";
            var s3KeyPrefix = $"{bucketNameParameter.Valor}/{bucketEnvironment.Valor}/{rootPathKeyAccess}";
            var xmlExportPath = GetXmlExportPath(bucketNameParameter.Valor, bucketEnvironment.Valor, rootPathKeyAccess, ChaveAcesso);
            return (s3KeyPrefix, ChaveAcesso, xmlExportPath);
        }

        public XmlDistribuicaoS3Handler(ICache cache, string xmlDistribuicao, BucketType bucketType = BucketType.Distribuicao)
        {
            _cache = cache;
            _bucketType = bucketType;
            _bucketNames = new()
            {
                { BucketType.Distribuicao, ParametroConfigBase.AsBucketName() },
                { BucketType.Rejection, ParametroConfigBase.AsBucketNameRejections() },
                { BucketType.Cancellation, ParametroConfigBase.AsBucketNameCancellations() }
            };

            // An unparsable string makes construction fail with ArgumentException instead of
            // failing at the first read.
            if (!XDocumentHelper.TryParse(xmlDistribuicao, out _xmlDistribuicao))
            {
                throw new ArgumentException("XmlDistribuicao is invalid");
            }
        }
    }
}
