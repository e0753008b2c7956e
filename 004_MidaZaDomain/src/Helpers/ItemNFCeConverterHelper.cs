/*
 * Newtonsoft.Json converter that lets a property typed as ICollection<IItemNFCe> round-trip by
 * reading and writing the concrete List<ItemNFCe>.
 */
#region using

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;
using Newtonsoft.Json;

#endregion

namespace MidaZa.Domain.Helpers
{
    [ExcludeFromCodeCoverage]
    public class ItemNFCeConverterHelper : JsonConverter<ICollection<IItemNFCe>>
    {
        #region Method

        public override ICollection<IItemNFCe> ReadJson(JsonReader reader, System.Type objectType, ICollection<IItemNFCe> existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            // Items are read as concrete ItemNFCe objects since the interface cannot be created; a
            // JSON null gives null here, which becomes an empty list below.
            var items = serializer.Deserialize<List<ItemNFCe>>(reader);
            return items?.Cast<IItemNFCe>().ToList() ?? new List<IItemNFCe>();
        }

        /// <summary>
        /// value must not be null, since ToList runs on it before it is serialized with
        /// List&lt;ItemNFCe&gt; as the declared type.
        /// </summary>
        public override void WriteJson(JsonWriter writer, ICollection<IItemNFCe> value, JsonSerializer serializer) => serializer.Serialize(writer, value.ToList(), typeof(List<ItemNFCe>));

        #endregion
    }
}
