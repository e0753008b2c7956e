/*
 * Turns fiscal document XML into rendered DANFE bytes. GetReportBytes is the public entry: it
 * strips HTML special entities from the XML and passes the data to the subclass's GerarDanfe. The
 * protected helpers GerarDanfeNFC, GerarDanfeCFe and GerarDanfeCFeCanc build a DanfeDataSet with
 * DanfeGenerator.GenerateDanfeNFC, choose a via and format from dadosDanfe.Tipo and the XML, and
 * then call the subclass's GerarBytes or Gerar2ViasBytes. The constructor creates the DanfeExport
 * in _danfeExport for subclasses to use.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using DanfeGenerator.Interfaces;
using DanfeGenerator.Models;
using DanfeGenerator.Extensions;

namespace DanfeGenerator.FastReport
{
    public abstract class DanfeBase : IDanfe
    {
        /// <summary>
        /// Created once per instance in the constructor, so every render by the same instance
        /// shares it.
        /// </summary>
        protected DanfeExport _danfeExport;
        protected abstract byte[] GerarBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Via via, Formato formato);
        protected abstract byte[] GerarDanfe(DadosDanfe dadosDanfe);

        /// <summary>
        /// Only Resumido is kept; every other value, including out-of-range ones, becomes Normal.
        /// </summary>
        private static int SetTipoEmissaoDanfeCfe(int tipoEmissaoDanfe)
        {
            if (tipoEmissaoDanfe == (int)TipoEmissaoDanfe.Resumido)
            {
                return tipoEmissaoDanfe;
            }
            return (int)TipoEmissaoDanfe.Normal;
        }

        /// <summary>
        /// Values below Normal or above ResumidoContigencia fall back to Normal, so 99 and -1 both
        /// give Normal. A value inside the range is cast as is.
        /// </summary>
        private static TipoEmissaoDanfe SetTipoEmissaoDanfeNfce(int tipoEmissaoDanfe)
        {
            if (tipoEmissaoDanfe < (int)TipoEmissaoDanfe.Normal)
            {
                return TipoEmissaoDanfe.Normal;
            }

            if (tipoEmissaoDanfe > (int)TipoEmissaoDanfe.ResumidoContigencia)
            {
                return TipoEmissaoDanfe.Normal;
            }

            return (TipoEmissaoDanfe)tipoEmissaoDanfe;
        }

        /// <summary>
        /// The string is encoded as UTF-8 and read back through a StreamReader, so ReadXml gets a
        /// text reader over the whole document and infers the tables from it.
        /// </summary>
        protected static DataSet GetDanfeDataSet(string xml, string dataSetName)
        {
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
            {
                using (var readStreamReader = new StreamReader(stream))
                {
                    var dataSet = new DataSet { DataSetName = dataSetName };
                    dataSet.ReadXml(readStreamReader);

                    return dataSet;
                }
            }
        }

        /// <summary>
        /// Returns an empty array unless a subclass overrides it, so the contingency branches of
        /// GerarDanfeNFC produce no output for such subclasses.
        /// </summary>
        protected virtual byte[] Gerar2ViasBytes(DanfeDataSet dataSet, DadosDanfe dadosDanfe, Formato formato)
        {
            return new byte[0];
        }

        protected byte[] GerarDanfeCFe(DadosDanfe dadosDanfe)
        {
            var dataSet = new DanfeGenerator().GenerateDanfeNFC(dadosDanfe.Xml, dadosDanfe.LogoBinary, "");
            var tipoEmissaoDanfe = SetTipoEmissaoDanfeCfe(dadosDanfe.Tipo);

            // Normal gives the full consumer layout; Resumido, the only other value the mapping
            // can return, gives the short one.
            if (tipoEmissaoDanfe == TipoEmissaoDanfe.Normal.GetHashCode())
            {
                return GerarBytes(dataSet, dadosDanfe, Via.Consumidor, Formato.Normal);
            }

            return GerarBytes(dataSet, dadosDanfe, Via.Consumidor, Formato.Resumido);
        }

        /// <summary>
        /// Always uses the consumer via in Normal format, whatever dadosDanfe.Tipo holds.
        /// </summary>
        protected byte[] GerarDanfeCFeCanc(DadosDanfe dadosDanfe)
        {
            var dataSet = new DanfeGenerator().GenerateDanfeNFC(dadosDanfe.Xml, dadosDanfe.LogoBinary, "");
            return GerarBytes(dataSet, dadosDanfe, Via.Consumidor, Formato.Normal);
        }

        protected byte[] GerarDanfeNFC(DadosDanfe dadosDanfe)
        {
            var danfeTipo = SetTipoEmissaoDanfeNfce(dadosDanfe.Tipo);
            var dataSet = new DanfeGenerator().GenerateDanfeNFC(dadosDanfe.Xml, dadosDanfe.LogoBinary, "");
            // Only the first NFe row is checked, and the flag stays false when the data set has no
            // NFe rows. A tpEmis of "9" or "4" sets it.
            var isEmissaoOffline = dataSet.NFe.Count > 0 && (dataSet.NFe[0].tpEmis.Equals("9") || dataSet.NFe[0].tpEmis.Equals("4"));

            // Both contingency types print two vias only when the XML is also offline. Otherwise
            // they match their non-contingency type. The default arm handles in-range values that
            // have no arm of their own.
            return danfeTipo switch
            {
                TipoEmissaoDanfe.Normal =>
                    GerarBytes(dataSet, dadosDanfe, Via.Consumidor, Formato.Normal),
                TipoEmissaoDanfe.NormalContingencia =>
                    isEmissaoOffline ? Gerar2ViasBytes(dataSet, dadosDanfe, Formato.Normal) : GerarBytes(dataSet, dadosDanfe, Via.Consumidor, Formato.Normal),
                TipoEmissaoDanfe.Resumido =>
                    GerarBytes(dataSet, dadosDanfe, Via.Consumidor, Formato.Resumido),
                TipoEmissaoDanfe.ResumidoContigencia =>
                    isEmissaoOffline ? Gerar2ViasBytes(dataSet, dadosDanfe, Formato.Resumido) : GerarBytes(dataSet, dadosDanfe, Via.Consumidor, Formato.Resumido),
                _ =>
                    GerarBytes(dataSet, dadosDanfe, Via.Consumidor, Formato.Normal)
            };
        }

        public byte[] GetReportBytes(DadosDanfe dadosDanfe)
        {
            // Overwrites the caller's Xml, so the same DadosDanfe object holds the cleaned text
            // after the call.
            dadosDanfe.Xml = dadosDanfe.Xml.RemoveHtmlSpecialEntities();
            return GerarDanfe(dadosDanfe);
        }

        protected DanfeBase()
        {
            _danfeExport = new DanfeExport();
        }
    }
}
