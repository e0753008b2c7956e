using System.Collections.Generic;

namespace Client.DAL
{
    /// <summary>
    /// Entities read from the database, handed back as one collection.
    /// </summary>
    public class EntityCollection<T> : List<T>
    {
        public EntityCollection(IEnumerable<T> entities) : base(entities)
        {
        }
    }
}
