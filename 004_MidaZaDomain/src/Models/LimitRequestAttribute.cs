/*
 * Action-filter attribute for methods that carries request-limit settings: a maximum request
 * count, a time-window value and a helper type kept out of JSON serialization. It overrides no
 * filter method.
 */
using Microsoft.AspNetCore.Mvc.Filters;
using Newtonsoft.Json;
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models
{
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Method)]
    public class LimitRequestAttribute : ActionFilterAttribute
    {
        public int MaxNumberOfRequest { get; set; }

        public int MaxTimeWindowRequest { get; set; }

        [JsonIgnore]
        public Type RouteKeyRecoverHelperType { get; set; }
    }
}
