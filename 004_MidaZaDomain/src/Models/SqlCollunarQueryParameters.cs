/*
 * Holds a query string and an object array of parameters, both assigned only by the constructor;
 * the array's elements remain mutable.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models
{
	[ExcludeFromCodeCoverage]
	public class SqlCollunarQueryParameters
	{
		public object[] Parameters { get; private set; }
		public string Query { get; private set; }

		public SqlCollunarQueryParameters(string query, object[] parameters)
		{
			Query = query;
			Parameters = parameters;
		}
	}
}
