/*
 * Contract for running raw SQL text, with a string result for queries and an int for non-queries,
 * plus parameterless database-wide operations and two script lists.
 */
using System.Collections.Generic;

namespace Client.DAL.Contracts
{
    public interface IDatabaseClient
    {
        bool AtualizaDataBase();
        void CleanDataBase();
        string ExecGetQuery(string query, string sThread = "");
        void ExecGetQueryBDCorrompido(ref string sTabela, string sThread);
        int ExecNonQuery(string sql, string sThread = "");
        void GerarDataBase();
        List<string> GetScriptDatabaseUpdate();
        List<string> GetScriptsDatabaseDefault();

        bool VerificaSeExisteBancoDeDados();
    }
}
