/*
 * Typed result of a select. AsOK sets Success to true and puts the rows in Data, leaving
 * ErrorsList null. AsError sets Success to false with the given errors and leaves Data null.
 */
using System.Collections.Generic;

namespace MidaZa.Domain.Models.Response.CollunarNoSQlDBResponses
{
	public class CollunarNoSqlDbSelectResponse<T>:
        CollunarNoSqlDbBaseResponse
	{
		public IEnumerable<T> Data { get; set; }

		public static CollunarNoSqlDbSelectResponse<T> AsError(params object[] errorsList)
		{
			return new CollunarNoSqlDbSelectResponse<T>(false, errorsList);
		}

		/// <summary>
		/// Data is stored as given, so a null or empty sequence still produces a successful
		/// response.
		/// </summary>
		public static CollunarNoSqlDbSelectResponse<T> AsOK(IEnumerable<T> resultContent)
		{
			return new CollunarNoSqlDbSelectResponse<T>(true)
			{
				Data = resultContent
			};
		}

		public CollunarNoSqlDbSelectResponse(bool success)
		{
			Success = success;
		}

		public CollunarNoSqlDbSelectResponse(bool success, params object[] errorsList)
		{
			Success = success;
			ErrorsList = errorsList;
		}
	}
}
