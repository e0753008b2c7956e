/*
 * Attribute that tags any kind of target with a name; the parameterless constructor stores the
 * Undefined constant "undefined" instead.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models
{
	[ExcludeFromCodeCoverage]
	[AttributeUsage(AttributeTargets.All)]
	public class SefazWsdlOperationAttribute : Attribute
	{
		public const string Undefined = "undefined";
		public string Name { get; }

		public SefazWsdlOperationAttribute() : this(Undefined)
		{
		}

		public SefazWsdlOperationAttribute(string encatName)
		{
			Name = encatName;
		}
	}
}
