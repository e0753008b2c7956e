/*
 * Item-level group made of a VBC base, three slots of the same GrupoIbsCbsItem type (GIBSUF,
 * GIBSMun, GCBS), optional regular, credit and government-purchase sub-groups, and a VIBS total.
 * No values are derived here; VIBS keeps whatever the caller assigns.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.RequestPayload.Autorizacao
{
    [ExcludeFromCodeCoverage]
    public class GrupoIbsCbs
    {
        public double VBC { get; set; }

        public GrupoIbsCbsItem GIBSUF { get; set; }

        public GrupoIbsCbsItem GIBSMun { get; set; }

        public GrupoIbsCbsItem GCBS { get; set; }

        public GrupoTribRegular GTribRegular { get; set; }

        public GrupoCredPres GIBSCredPres { get; set; }

        public GrupoCredPres GCBSCredPres { get; set; }

        public GrupoTributacaoCompraGov gTribCompraGov { get; set; }

        public double VIBS { get; set; }
    }
}
