/*
 * Builds the DANFE report by setting the default thread culture, storing the dataset and print
 * options for the handlers, and subscribing each handler to its page, band, table or picture
 * event. Report preparation then calls these handlers as the layout is filled.
 */
using System.Globalization;
using DanfeGenerator.Extensions;
using DanfeGenerator.Helpers;
using DanfeGenerator.Models;

namespace DanfeGenerator.FastReport.NFe
{
    public partial class DanfeNfeReport
    {
        /// <summary>
        /// Both arguments are stored without checks and are read later by the handlers. The culture
        /// is set as the default for threads without an explicit culture before any value is parsed
        /// or formatted.
        /// </summary>
        public DanfeNfeReport(DanfeDataSet danfeDataSet, DadosDanfe dadosDanfe)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfoExtensions.GetCultureInfo();
            _dadosDanfe = dadosDanfe;
            _danfeDataSet = danfeDataSet;
            _utilDanfeGenerator = new UtilDanfeGenerator();

            NFe.StartPage += NFe_StartPage;
            PageHeader.BeforePrint += PageHeader_BeforePrint;
            DivisaoI.BeforePrint += DivisaoI_BeforePrint;
            DivisaoII.BeforePrint += DivisaoII_BeforePrint;
            DivisaoIII.BeforePrint += DivisaoIII_BeforePrint;
            DivisaoIV.BeforePrint += DivisaoIV_BeforePrint;
            DivisaoV.BeforePrint += DivisaoV_BeforePrint;
            DivisaoVII.BeforePrint += DivisaoVII_BeforePrint;
            PageFooter1.BeforePrint += PageFooter1_BeforePrint;
            Table2.ManualBuild += CriaTabelaDuplicatas;
            Table1.ManualBuild += Table1_ManualBuild;
            logoNFe.BeforePrint += LogoNFe_BeforePrint;
        }
    }
}
