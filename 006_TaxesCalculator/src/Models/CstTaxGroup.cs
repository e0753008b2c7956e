/*
 * Holds the COFINS, ICMS and PIS CST codes, each of which may be null.
 */
namespace TaxesCalculator.Models;

public class CstTaxGroup
{
    public string? CstCofins { get; set; }
    public string? CstIcms { get; set; }
    public string? CstPis { get; set; }
}
