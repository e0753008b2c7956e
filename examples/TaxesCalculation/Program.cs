/*
 * Reads an issuer, a note and a map from tax type to expression text from JSON, gives every item
 * the same expressions and runs the calculator on each item in turn, then prints per-item values
 * and note totals in pt-BR format. The calculator is set up with the issuer before the loop. The
 * parameterless FinishTaxes returns totals without being given the note, so they come from what
 * the calculator kept across the item calls.
 */
using System.Globalization;
using MidaZa.Domain.Models;
using MidaZa.Domain.Models.Config;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using MidaZa.Domain.Models.SolucaoFiscal.Taxes;
using Newtonsoft.Json;

// Computes the taxes of the NFC-e in a JSON file (nfce.json by default): every item gets the
// file's expressions, which give each tax's calculation base, then the calculator runs item by
// item and gives the totals.
var path = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "nfce.json");
// With no argument, nfce.json beside the executable is read.
var entrada = JsonConvert.DeserializeObject<Entrada>(File.ReadAllText(path));
var nota = entrada.Nota;
var pt = CultureInfo.GetCultureInfo("pt-BR");

var calculator = new TaxesCalculator.Core.TaxesCalculator();
calculator.InitializeTaxes(entrada.Emissor);

foreach (var item in nota.ItemNFCeList)
{
    // Each item gets a fresh list built from the same dictionary, so the items share expressions
    // but not the list.
    item.Expressions = entrada.Expressoes.Select(e => new TaxCalculationExpression(e.Key, e.Value)).ToList();
    await calculator.CalculateExpressionsAsync(nota, item);
}

var totais = calculator.FinishTaxes();
// This overload is given the note and the IBSCBSTot and ISTot types; the last line reads
// nota.IBSCBSTot afterwards, and a null there prints empty through the ?. chain.
calculator.FinishTaxes(nota, TaxType.IBSCBSTot, TaxType.ISTot);

Console.WriteLine(string.Format(pt, "{0,-4} {1,-22} {2,10} {3,10} {4,10} {5,10} {6,10} {7,10}", "item", "produto", "vProd", "vICMS", "vPIS", "vCOFINS", "vIBS", "vCBS"));
foreach (var item in nota.ItemNFCeList.Cast<ItemNFCe>())
{
    // A missing IBSCBS group leaves the last two columns empty instead of throwing.
    Console.WriteLine(string.Format(pt, "{0,-4} {1,-22} {2,10:N2} {3,10:N2} {4,10:N2} {5,10:N2} {6,10:N2} {7,10:N2}",
        item.Position, item.xProd, item.vProd, item.vICMS, item.vPIS, item.vCOFINS,
        item.IBSCBS?.GIBSCBS?.VIBS, item.IBSCBS?.GIBSCBS?.GCBS?.vCBS));
}

Console.WriteLine();
Console.WriteLine(string.Format(pt, "vProd {0:N2}  vDesc {1:N2}  vNF {2:N2}", totais.vProd, totais.vDesc, totais.vNF));
Console.WriteLine(string.Format(pt, "vBC {0:N2}  vICMS {1:N2}  vPIS {2:N2}  vCOFINS {3:N2}", totais.vBC, totais.vICMS, totais.vPIS, totais.vCOFINS));
Console.WriteLine(string.Format(pt, "vBCIBSCBS {0:N2}  vIBS {1:N2}  vCBS {2:N2}",
    nota.IBSCBSTot?.vBCIBSCBS, nota.IBSCBSTot?.GIBS?.vIBS, nota.IBSCBSTot?.GCBS?.vCBS));

internal class Entrada
{
    public DadosEmissor Emissor { get; set; }
    /// <summary>
    /// Keys are TaxType names used as JSON property names, which Newtonsoft parses into the enum.
    /// </summary>
    public Dictionary<TaxType, string> Expressoes { get; set; }
    public DadosNFCe Nota { get; set; }
}
