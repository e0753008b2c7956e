using Client.DAL.Contracts;

namespace Client.DAL.SettingsDomain
{
    /// <summary>
    /// SQL Server spelling of the words the table scripts are built from.
    /// </summary>
    public class ReservedWordSqlServer : IReservedWord
    {
        public string AddColumn => "ADD";
        public string AutoIncrement => "IDENTITY(1,1)";
        public string BooleanType => "bit";
        public string ByteType => "tinyint";
        /// <summary>{0} new table, {1} columns, {2} source table, {3} the rest of the select.</summary>
        public string CreateTableBySelect => "SELECT {1} INTO {0} FROM {2} {3}";
        /// <summary>{0} table.</summary>
        public string IdentityInsertOff => "SET IDENTITY_INSERT {0} OFF";
        /// <summary>{0} table.</summary>
        public string IdentityInsertOn => "SET IDENTITY_INSERT {0} ON";
        public string Int64Type => "bigint";
        public string NtextType => "nvarchar(max)";
        public string NumericType => "numeric(18,2)";
        /// <summary>{0} old name, {1} new name.</summary>
        public string RenameTo => "EXEC sp_rename '{0}', '{1}'";
        public string VarbinaryType => "varbinary(max)";
    }
}
