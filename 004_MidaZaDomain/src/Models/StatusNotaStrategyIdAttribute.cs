/*
 * Attribute for classes that tags a class with a StatusNota value; AllowMultiple lets one class
 * carry several tags, each holding one value.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models
{
    [ExcludeFromCodeCoverage]
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class StatusNotaStrategyIdAttribute : Attribute
    {
		public StatusNotaStrategyIdAttribute(StatusNota value)
        {
            Value = value;
        }

        public StatusNota Value { get; private set; }
    }
}
