using System.Collections.Generic;

namespace Client.DAL
{
    /// <summary>
    /// Rows read from the database, handed back as one list.
    /// </summary>
    public class ListDBPaged<T> : List<T>
    {
        public ListDBPaged(IEnumerable<T> itens) : base(itens)
        {
        }
    }
}
