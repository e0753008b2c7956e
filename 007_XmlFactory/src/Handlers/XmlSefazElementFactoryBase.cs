using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace XmlFactory.Handlers
{
    /// <summary>
    /// Steps shared by the NF-e/NFC-e and CF-e element factories.
    /// </summary>
    public abstract class XmlSefazElementFactoryBase
    {
        /// <summary>
        /// The issuer's municipal registration (IM, with CNAE or cRegTribISSQN) is only sent when
        /// some item carries ISSQN, so those tags are taken out of emit when no det has an ISSQN
        /// group.
        /// </summary>
        public static void RemoveTagToISSQN(XElement dets, XElement emit)
        {
            if (dets == null || emit == null || dets.Descendants().Any(o => o.Name.LocalName == "ISSQN"))
            {
                return;
            }

            emit.Elements().Where(o => o.Name.LocalName is "IM" or "CNAE" or "cRegTribISSQN").Remove();
        }

        /// <summary>
        /// Puts the items in the order of nItem_Classifica (a stable sort: items with the same key,
        /// or none, keep the payload's order) and numbers them from 1 in that order.
        /// </summary>
        protected static IEnumerable<IItemNFCe> ClassificaProdutos(DadosNFCe payload)
        {
            var itens = payload.ItemNFCeList?.OrderBy(o => o.nItem_Classifica).ToList();
            var nItem = 1;
            foreach (var item in itens ?? new List<IItemNFCe>())
            {
                item.nItem = nItem++;
            }

            return itens;
        }
    }
}
