/*
 * System.Text.Json counterpart of ItemNFCeConverterHelper: reads ICollection<IItemNFCe> through a
 * concrete List<ItemNFCe> and writes it back out as a list.
 */
#region using

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using MidaZa.Domain.Interfaces;
using MidaZa.Domain.Models.RequestPayload.Autorizacao;

#endregion

namespace MidaZa.Domain.Helpers
{
    [ExcludeFromCodeCoverage]
    public class ItemNFCeSystemTextConverterHelper : JsonConverter<ICollection<IItemNFCe>>
    {
        #region Method

        public override ICollection<IItemNFCe> Read(
            ref Utf8JsonReader reader,
            System.Type typeToConvert,
            JsonSerializerOptions options)
        {
            // Items are read as concrete ItemNFCe with the caller's options; a JSON null gives
            // null, which is turned into an empty list so callers never receive null.
            var items = JsonSerializer.Deserialize<List<ItemNFCe>>(ref reader, options);
            var result = items?.Cast<IItemNFCe>().ToList() ?? new List<IItemNFCe>();
            return result;
        }

        public override void Write(Utf8JsonWriter writer, ICollection<IItemNFCe> value, JsonSerializerOptions options)
        {
            // The copy is a List<IItemNFCe> serialized with the caller's options; value must not
            // be null because ToList runs on it.
            JsonSerializer.Serialize(writer, value.ToList(), options);
        }

        #endregion
    }
}
