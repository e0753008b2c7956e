/*
 * Holds the CSTIS and cClassTribIS codes, a uTrib unit, and nullable base, pIS, pISEspec, quantity
 * and vIS values; nothing here chooses between the rates or computes vIS.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class ImpostoSeletivo
    {
        public string CSTIS { get; set; }

        public string cClassTribIS { get; set; }

        public double? vBCIS { get; set; }

        public double? pIS { get; set; }

        public double? pISEspec { get; set; }

        public string uTrib { get; set; }

        public double? qTrib { get; set; }

        public double? vIS { get; set; }
    }
}
