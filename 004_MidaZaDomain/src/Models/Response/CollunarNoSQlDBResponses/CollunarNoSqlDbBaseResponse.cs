/*
 * Abstract base for database operation results: a success flag plus an untyped array of errors.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Response.CollunarNoSQlDBResponses
{
	[ExcludeFromCodeCoverage]
	public abstract class CollunarNoSqlDbBaseResponse
	{
		public object[] ErrorsList { get; set; }
		public bool Success { get; set; }
	}
}
