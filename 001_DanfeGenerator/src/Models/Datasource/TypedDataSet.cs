using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace DanfeGenerator.Models.Datasource
{
    /// <summary>
    /// A table of a data set built in code: its columns by name, typed rows, a row count and an
    /// indexer, and rows added in column order.
    /// </summary>
    public class TypedTable<TRow> : DataTable, IEnumerable<TRow> where TRow : TypedRow
    {
        public TypedTable(string name, params string[] columns) : base(name)
        {
            foreach (var column in columns)
                Columns.Add(column, typeof(object));
        }

        public int Count => Rows.Count;

        public TRow this[int index] => (TRow)Rows[index];

        protected override Type GetRowType() => typeof(TRow);

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder) =>
            (DataRow)Activator.CreateInstance(typeof(TRow), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { builder }, null);

        /// <summary>
        /// Adds a row with the values in column order. The parent row names the document the row
        /// belongs to; each data set holds a single document.
        /// </summary>
        protected TRow AddRow(DataRow parent, object[] values)
        {
            var row = (TRow)NewRow();
            for (int i = 0; i < values.Length; i++)
                row[i] = values[i] ?? DBNull.Value;
            Rows.Add(row);
            return row;
        }

        public IEnumerator<TRow> GetEnumerator() => Rows.Cast<TRow>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// A row of a <see cref="TypedTable{TRow}"/>; an empty column reads as null.
    /// </summary>
    public class TypedRow : DataRow
    {
        protected internal TypedRow(DataRowBuilder builder) : base(builder)
        {
        }

        protected T Get<T>(string column) where T : class => IsNull(column) ? null : (T)this[column];

        protected string Get(string column) => Get<string>(column);

        protected void Set(string column, object value) => this[column] = value ?? DBNull.Value;
    }

    /// <summary>
    /// A data set read from a fiscal document with ReadXml, which takes its tables, columns and
    /// nested relations from the document; its rows are read through the typed views below.
    /// </summary>
    public abstract class XmlDataSet : DataSet
    {
        protected XmlRows<T> Rows<T>(string table) where T : XmlRow, new() => new XmlRows<T>(this, table);
    }

    /// <summary>
    /// The rows of one table of an <see cref="XmlDataSet"/>; none when the document lacks it.
    /// </summary>
    public class XmlRows<TRow> : IEnumerable<TRow> where TRow : XmlRow, new()
    {
        private readonly DataTable _table;

        internal XmlRows(DataSet dataSet, string table)
        {
            _table = dataSet.Tables.Cast<DataTable>().FirstOrDefault(t => t.TableName == table);
        }

        public int Count => _table?.Rows.Count ?? 0;

        public TRow this[int index] => XmlRow.Wrap<TRow>(_table.Rows[index]);

        public IEnumerator<TRow> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// A typed view of a row read from a document; an element the document lacks reads as null.
    /// </summary>
    public abstract class XmlRow
    {
        private DataRow _row;

        internal static T Wrap<T>(DataRow row) where T : XmlRow, new() => row == null ? null : new T { _row = row };

        protected string Get(string column) =>
            _row.Table.Columns.Contains(column) && !_row.IsNull(column) ? _row[column].ToString() : null;

        protected void Set(string column, string value) => _row[column] = (object)value ?? DBNull.Value;

        protected bool IsNull(string column) => Get(column) == null;

        /// <summary>
        /// Key of the enclosing element's row, as ReadXml numbers the rows of a table.
        /// </summary>
        protected int Key(string column) => Convert.ToInt32(_row[column]);

        /// <summary>
        /// The row of the element that encloses this one.
        /// </summary>
        protected T Parent<T>(string table) where T : XmlRow, new() =>
            Wrap<T>(_row.Table.ParentRelations.Cast<DataRelation>()
                .Where(r => r.ParentTable.TableName == table)
                .Select(r => _row.GetParentRow(r))
                .FirstOrDefault(p => p != null));
    }
}
