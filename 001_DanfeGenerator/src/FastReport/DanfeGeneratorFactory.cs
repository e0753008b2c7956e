/*
 * Maps each DanfeType to a new instance of its layout class, so callers get an IDanfe for a given
 * kind and paper size without naming the concrete type. Every call returns a fresh object, and no
 * state is shared between calls.
 */
using System;
using DanfeGenerator.FastReport.CFe56mm;
using DanfeGenerator.FastReport.Cfe;
using DanfeGenerator.FastReport.CFeCanc56mm;
using DanfeGenerator.FastReport.NFCe;
using DanfeGenerator.FastReport.NFCe56mm;
using DanfeGenerator.FastReport.NFCeEcologica;
using DanfeGenerator.FastReport.NFe;
using DanfeGenerator.FastReport.NFeSimplificada;
using DanfeGenerator.FastReport.NFeEtiquetaSC;
using DanfeGenerator.FastReport.NFeEtiqueta;
using DanfeGenerator.FastReport.NFePaisagem;
using DanfeGenerator.Interfaces;
using DanfeGenerator.Models;

namespace DanfeGenerator.FastReport
{
    public class DanfeGeneratorFactory : IDanfeFactory
    {
        public IDanfe Create(DanfeType danfeType)
        {
            // Each case builds a new instance. Any DanfeType without a case throws
            // NotImplementedException rather than returning null.
            return danfeType switch
            {
                DanfeType.NFCeDanfe => new NfceDanfe(),
                DanfeType.NFCeDanfeEcologica => new NfceDanfeEcologica(),
                DanfeType.NFeDanfe => new NfeDanfe(),
                DanfeType.CFeDanfe => new CfeDanfe(),
                DanfeType.CFeDanfeCanc => new CfeDanfeCanc(),
                DanfeType.CFeDanfeCanc56mm => new CfeDanfeCanc56Mm(),
                DanfeType.NFCeDanfe56mm => new Nfce56MmDanfe(),
                DanfeType.CFeDanfe56mm => new Cfe56MmDanfe(),
                DanfeType.NFeDanfeSimplificado => new NfeSimplificadaDanfe(),
                DanfeType.NFeEtiquetaSC => new NfeDanfeEtiquetaSC(),
                DanfeType.NFeEtiqueta => new NfeEtiquetaDanfe(),
                DanfeType.NFePaisagem => new NfePaisagemDanfe(),
                _ => throw new NotImplementedException()
            };
        }
    }
}
