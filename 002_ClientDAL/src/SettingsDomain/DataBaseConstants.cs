/*
 * Names and messages for the client's local database: the SQLite and SQL Server database names,
 * backup file names, the dated corruption-marker pattern and the text of corruption errors.
 */
using System.Collections.Generic;

namespace Client.DAL.SettingsDomain
{
    public static class DataBaseConstants
    {
        public const string DataBaseNameSQLite = "ClientDB.sqlite";
        public const string DataBaseNameSQLServer = "ClientDB";
        public const string DbBackupFileName = "ClientDB_Backup.sqlite";
        public const string BackupFileName = "ARQUIVO_BACKUP.txt";
        /// <summary>
        /// The {0} placeholder takes the date built by the callers as year, two-digit month and
        /// two-digit day, so month 3 becomes 03.
        /// </summary>
        public const string BDCorrompidoName = "BD_CORROMPIDO{0}.TXT";
        public static IList<string> MsgBDCorrompido { get; } =
        [
            "database disk image is malformed",
            "database or disk is full"
        ];
    }
}
