/*
 * Wraps a list of AliquotaModelResponse entries and an optional change date.
 */
using System;
using System.Collections.Generic;

namespace MidaZa.Domain.Models.Config.Aliquota
{
    public class AliquotaResponse
    {
        public List<AliquotaModelResponse> ParametrosCalculoTributario { get; set; }
        public DateTime? DataAlteracaoParametrosCalculoTributario { get; set; }

        public AliquotaResponse()
        {
            // Starting with an empty list means a new instance never exposes null here, while the
            // date stays null.
            ParametrosCalculoTributario = new List<AliquotaModelResponse>();
        }
    }
}
