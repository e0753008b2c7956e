/*
 * Read-only string properties, one per keyword or column type, so SQL-building code can take these
 * fragments from whichever implementation it is given instead of hard-coding them.
 */
using System;

namespace Client.DAL.Contracts
{
    public interface IReservedWord
    {
        String AddColumn { get; }
        String AutoIncrement { get; }
        string BooleanType { get; }
        string ByteType { get; }
        string CreateTableBySelect { get; }
        string IdentityInsertOff { get; }
        String IdentityInsertOn { get; }

        string Int64Type { get; }
        string NtextType { get; }
        string NumericType { get; }
        string RenameTo { get; }

        string VarbinaryType { get; }
    }
}
