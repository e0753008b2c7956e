using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models
{
	/// <summary>
	/// A SQL text with its parameters, as the SQL Server repositories run it.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class SqlServerQuery
	{
		public SqlServerParameters Parameters { get; private set; }
		public string Query { get; private set; }

		public SqlServerQuery(string query, SqlServerParameters parameters = null)
		{
			Query = query;
			Parameters = parameters;
		}
	}
}
