using Client.DAL.Contracts;

namespace Client.DAL.SettingsDomain
{
    /// <summary>
    /// SQLite spelling of the words the table scripts are built from. SQLite has no identity
    /// insert switch, so those two are empty and the scripts skip them.
    /// </summary>
    public class ReservedWordSqlite : IReservedWord
    {
        public string AddColumn => "ADD COLUMN";
        public string AutoIncrement => "AUTOINCREMENT";
        public string BooleanType => "boolean";
        public string ByteType => "tinyint";
        /// <summary>{0} new table, {1} columns, {2} source table, {3} the rest of the select.</summary>
        public string CreateTableBySelect => "CREATE TABLE {0} AS SELECT {1} FROM {2} {3}";
        public string IdentityInsertOff => string.Empty;
        public string IdentityInsertOn => string.Empty;
        public string Int64Type => "INTEGER";
        public string NtextType => "TEXT";
        public string NumericType => "NUMERIC";
        /// <summary>{0} old name, {1} new name.</summary>
        public string RenameTo => "ALTER TABLE {0} RENAME TO {1}";
        public string VarbinaryType => "BLOB";
    }
}
