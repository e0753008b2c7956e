/*
 * Item observation that holds two independent detail objects, obsCont and obsFisco, each a field
 * and text pair. Either one may be null, since nothing creates them by default.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class ObsItem
    {
        public ObsItemDetail obsCont { get; set; }
        public ObsItemDetail obsFisco { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class ObsItemDetail
    {
        public string XCampo { get; set; }
        public string XTexto { get; set; }
    }
}
