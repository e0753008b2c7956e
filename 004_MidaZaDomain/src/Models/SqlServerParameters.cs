/*
 * Wraps name/value pairs in a readonly field. The reference is fixed after construction, but the
 * stored sequence is the caller's own instance.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models
{
	[ExcludeFromCodeCoverage]
	public class SqlServerParameters
	{
		public readonly IEnumerable<KeyValuePair<string, object>> Parameters;

		public SqlServerParameters(IEnumerable<KeyValuePair<string, object>> parameters)
		{
			Parameters = parameters;
		}
	}
}
