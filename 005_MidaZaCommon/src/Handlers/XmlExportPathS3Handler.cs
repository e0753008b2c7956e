/*
 * Builds the S3 key prefix and the pipe-delimited export path for a fiscal document or one of its
 * events, without parsing any XML; the caller passes the key, CNPJ, status and receipt time. The
 * note status picks the bucket kind through a fixed map, while events always use the Event bucket.
 * The year and month come from the receipt time or from the access key. Bucket name and
 * environment are read from the cache on every call. The resulting path has the layout
 * XmlExportPathHandler splits apart.
 */
using MidaZa.Domain.Extensions;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using static MidaZa.Domain.Extensions.ConfigExtensions;

namespace MidaZa.Common.Handlers
{
    public class XmlExportPathS3Handler
    {
        private const string EnvironmentName = "MidaZa";
        private const string FormatMonth = "MM";
        private const string FormatYear = "yyyy";
        private readonly IReadOnlyDictionary<BucketType, ParametroConfigBase> _bucketNames;
        private readonly ICache _cache;
        /// <summary>
        /// Only these six statuses are mapped, and GetUploadDataToS3RepositoryAsync indexes this
        /// map, so any other status, such as Autorizado, throws KeyNotFoundException. Denegado goes
        /// to Cancellation and the rest go to Distribuicao.
        /// </summary>
        private readonly IReadOnlyDictionary<StatusNota, BucketType> _statusNotaBucketType;

        private static (string Ano, string Mes) GetMesAnoFromChaveAcesso(string chaveAcesso, StatusNota statusNota, DateTimeOffset dataHoraRecebimento)
        {
            // AutorizadaComRejeicao takes its year and month from the receipt time in that value's
            // own offset. Every other status reads them from access-key characters 2-5 with the
            // current local century, so a key beginning 352407 gives 2024 and 07 in 2025.
            if (statusNota == StatusNota.AutorizadaComRejeicao)
            {
                var anoFromDataHoraRecebimento = dataHoraRecebimento.ToString(FormatYear);
                var mesFromDataHoraRecebimento = dataHoraRecebimento.ToString(FormatMonth);
                return (anoFromDataHoraRecebimento, mesFromDataHoraRecebimento);
            }

            var ano = $"{DateTime.Now.ToString(FormatYear)[..2]}{chaveAcesso.Substring(2, 2)}";
            var mes = chaveAcesso.Substring(4, 2);
            return (ano, mes);
        }

        private static string GetXmlExportPath(string bucketName, string bucketEnvironment, string rootPathKeyAccess, string fileName)
        {
            string xmlExportPath = $"1|{bucketName}|{bucketEnvironment}|{rootPathKeyAccess}|{fileName}|{true.ToString().ToLower()}->{EnvironmentName}";
            return xmlExportPath;
        }

        private static IReadOnlyDictionary<BucketType, ParametroConfigBase> InitializeBucketNamesToS3()
        {
            return new Dictionary<BucketType, ParametroConfigBase>
            {
                { BucketType.Distribuicao, ParametroConfigBase.AsBucketName() },
                { BucketType.Rejection, ParametroConfigBase.AsBucketNameRejections() },
                { BucketType.Cancellation, ParametroConfigBase.AsBucketNameCancellations() },
                { BucketType.Event, ParametroConfigBase.AsBucketNameEvents() },
            };
        }

        private static IReadOnlyDictionary<StatusNota, BucketType> InitializeStatusNotaToS3()
        {
            return new Dictionary<StatusNota, BucketType>
            {
                { StatusNota.Rejeitado, BucketType.Distribuicao },
                { StatusNota.Denegado, BucketType.Cancellation },
                { StatusNota.Cancelamento, BucketType.Distribuicao },
                { StatusNota.AutorizadaComRejeicao, BucketType.Distribuicao },
                { StatusNota.CanceladaNFCe, BucketType.Distribuicao },
                { StatusNota.Inutilizado, BucketType.Distribuicao }
            };
        }

        /// <summary>
        /// Each call reads the environment from the cache again; this class stores nothing between
        /// calls.
        /// </summary>
        private async Task<string> GetBucketEnvironmentAsync()
        {
            var bucketEnvironment = await _cache.GetParametroAntigoAsync(ParametroConfigBase.AsBucketEnviroment());
            return bucketEnvironment.Valor;
        }

        private async Task<string> GetBucketNameAsync(BucketType bucketType)
        {
            var bucketNameParameter = await _cache.GetParametroAntigoAsync(_bucketNames[bucketType]);
            return bucketNameParameter.Valor;
        }

        private async Task<(string s3KeyAccess, string xmlExportPath)> GetBucketPathAndExportPathAsync(string cnpj, string ano, string mes, string fileName, BucketType bucketType)
        {
            var bucketName = await GetBucketNameAsync(bucketType);
            var bucketEnvironment = await GetBucketEnvironmentAsync();
            // Example: CNPJ 123, year 2024, month 07, file KEY, bucket b and environment e give
            // b/e/123/2024/07 and 1|b|e|123/2024/07|KEY|true->MidaZa.
            var rootPathKeyAccess = $"{cnpj}/{ano}/{mes.ToString().PadLeft(2, '0')}";
            var s3KeyAccess = $"{bucketName}/{bucketEnvironment}/{rootPathKeyAccess}";
            var xmlExportPath = GetXmlExportPath(bucketName, bucketEnvironment, rootPathKeyAccess, fileName);

            return (s3KeyAccess, xmlExportPath);
        }

        private async Task<(string s3BucketKey, string xMLExportPath)> GetExportPathAndBucketNameEventAsync(string chaveAcesso, string cnpj, DateTimeOffset dataHoraRecebimento, TipoEvento tipoEvento, int sequencia, BucketType bucketType)
        {
            // Passing Autorizado makes events always take their folder date from the access key,
            // so dataHoraRecebimento has no effect here.
            var (ano, mes) = GetMesAnoFromChaveAcesso(chaveAcesso, StatusNota.Autorizado, dataHoraRecebimento);
            // Appends the event type's integer value and the sequence, giving KEY-5-2 for value 5
            // and sequence 2, so each event for one key gets its own object in the same folder.
            var fileName = $"{chaveAcesso}-{(int)tipoEvento}-{sequencia}";
            var (s3BucketKey, xMLExportPath) = await GetBucketPathAndExportPathAsync(cnpj, ano, mes, fileName, bucketType);

            return (s3BucketKey, xMLExportPath);
        }

        private async Task<(string s3BucketKey, string xMLExportPath)> GetExportPathAndBucketNameNotaAsync(string chaveAcesso, string cnpj, DateTimeOffset dataHoraRecebimento, StatusNota statusNota, BucketType bucketType)
        {
            var (ano, mes) = GetMesAnoFromChaveAcesso(chaveAcesso, statusNota, dataHoraRecebimento);
            var (s3BucketKey, xMLExportPath) = await GetBucketPathAndExportPathAsync(cnpj, ano, mes, chaveAcesso, bucketType);

            return (s3BucketKey, xMLExportPath);
        }

        public async Task<(string s3BucketKey, string xMLExportPath)> GetUploadDataToS3EventsRepositoryAsync(string chaveAcesso, string cnpj, TipoEvento tipoEvento, int sequencia, DateTimeOffset dataHoraRecebimento)
        {
            var bucketType = BucketType.Event;
            var (s3BucketKey, xMLExportPath) = await GetExportPathAndBucketNameEventAsync(chaveAcesso, cnpj, dataHoraRecebimento, tipoEvento, sequencia, bucketType);
            return (s3BucketKey, xMLExportPath);
        }

        public async Task<(string s3BucketKey, string xMLExportPath)> GetUploadDataToS3RepositoryAsync(string chaveAcesso, string cnpj, StatusNota statusNota, DateTimeOffset dataHoraRecebimento)
        {
            var bucketType = _statusNotaBucketType[statusNota];
            var (s3BucketKey, xMLExportPath) = await GetExportPathAndBucketNameNotaAsync(chaveAcesso, cnpj, dataHoraRecebimento, statusNota, bucketType);
            return (s3BucketKey, xMLExportPath);
        }

        public XmlExportPathS3Handler(ICache cache)
        {
            _cache = cache;
            // Both maps are built per instance and only read afterwards.
            _statusNotaBucketType = InitializeStatusNotaToS3();
            _bucketNames = InitializeBucketNamesToS3();
        }
    }
}
