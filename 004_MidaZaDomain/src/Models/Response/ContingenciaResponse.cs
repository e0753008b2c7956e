/*
 * Outcome of a contingency request for one CNPJ. Each failure factory fills FailureReason with a
 * Portuguese message naming the CNPJ, for a missing issuer or a missing NFCe product. AsSuccess
 * leaves FailureReason null.
 */
namespace MidaZa.Domain.Models.Response
{
	public class ContingenciaResponse
	{
		public static ContingenciaResponse AsDataEmissorNotFoundFailure(string cnpj)
		{
			return new ContingenciaResponse
			{
				CNPJ = cnpj,
				FailureReason = $"Emissor {cnpj} não encontrado na base de dados do MidaZa."
			};
		}

		public static ContingenciaResponse AsProductNFCeNotExistsFailure(string cnpj)
		{
			return new ContingenciaResponse
			{
				CNPJ = cnpj,
				FailureReason = $"Não existe o produto NFCe vinculado ao emissor {cnpj}."
			};
		}

		public static ContingenciaResponse AsSuccess(string cnpj)
		{
			return new ContingenciaResponse()
			{
				CNPJ = cnpj
			};
		}

		public string CNPJ { get; set; }
		public string FailureReason { get; set; }
		/// <summary>
		/// Depends only on FailureReason: null or empty counts as no failure, any other text counts
		/// as failure.
		/// </summary>
		public bool HasFailure => !string.IsNullOrEmpty(FailureReason);
	}
}
