/*
 * One entry with a Key, a HasMany flag, a raw Json.NET JToken Value and an optional string
 * dictionary.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace MidaZa.Domain.Models.Config.Aliquota
{
    public class AliquotaModelResponse
    {
        public string Key { get; set; }
        public bool HasMany { get; set; }
        public JToken Value { get; set; }
        public IDictionary<string, string> KeyValues { get; set; }
    }
}
