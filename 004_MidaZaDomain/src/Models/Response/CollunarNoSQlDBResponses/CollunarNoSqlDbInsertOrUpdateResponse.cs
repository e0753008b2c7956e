/*
 * Result of an insert or update, usually built through AsOK or AsError. AsOK leaves ErrorsList
 * null, while AsError stores whatever error objects are passed.
 */
using System.Diagnostics.CodeAnalysis;

namespace MidaZa.Domain.Models.Response.CollunarNoSQlDBResponses
{
	[ExcludeFromCodeCoverage]
	public class CollunarNoSqlDbInsertOrUpdateResponse
        : CollunarNoSqlDbBaseResponse
	{
		/// <summary>
		/// params lets callers pass errors one by one or as a single array. Passing none stores an
		/// empty array, not null.
		/// </summary>
		public static CollunarNoSqlDbInsertOrUpdateResponse AsError(params object[] errorsList)
		{
			return new CollunarNoSqlDbInsertOrUpdateResponse(false, errorsList);
		}

		public static CollunarNoSqlDbInsertOrUpdateResponse AsOK()
		{
			return new CollunarNoSqlDbInsertOrUpdateResponse(true);
		}

		/// <summary>
		/// Leaves ErrorsList unset (null).
		/// </summary>
		public CollunarNoSqlDbInsertOrUpdateResponse(bool success)
		{
			Success = success;
		}

		public CollunarNoSqlDbInsertOrUpdateResponse(bool success, params object[] errorsList)
		{
			Success = success;
			ErrorsList = errorsList;
		}
	}
}
