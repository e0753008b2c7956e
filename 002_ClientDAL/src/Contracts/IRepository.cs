/*
 * Repository contract for T; Get takes a Func delegate rather than an Expression tree.
 */
using System;
using System.Collections.Generic;

namespace Client.DAL.Contracts
{
    public interface IRepository<T>
    {
        T Add(T entityObject);


        T Delete(T entityObject);

        IEnumerable<T> Get(Func<T, bool> expression);
    }
}
