// Stand-in for Z.EntityFramework.Extensions (a paid library, not served): the DbContext
// extension methods the MES code calls, doing the same work with plain EF6. Like the library,
// the methods are in the global namespace, so they bind with or without
// `using Z.EntityFramework.Extensions;`.
using System.Collections.Generic;
using System.Data.Entity;

public static class DbContextExtensions
{
    /// <summary>Writes this entity's current values to the database now.</summary>
    public static void SingleUpdate<T>(this DbContext context, T entity) where T : class
    {
        context.Entry(entity).State = EntityState.Modified;
        context.SaveChanges();
    }

    /// <summary>Deletes this entity from the database now.</summary>
    public static void SingleDelete<T>(this DbContext context, T entity) where T : class
    {
        context.Entry(entity).State = EntityState.Deleted;
        context.SaveChanges();
    }

    /// <summary>Deletes these entities from the database now.</summary>
    public static void BulkDelete<T>(this DbContext context, IEnumerable<T> entities) where T : class
    {
        context.Set<T>().RemoveRange(entities);
        context.SaveChanges();
    }

    /// <summary>Saves every pending change of the context, as SaveChanges does.</summary>
    public static void BulkSaveChanges(this DbContext context)
    {
        context.SaveChanges();
    }
}

namespace Z.EntityFramework.Extensions
{
    // The namespace the callers import; the extension methods above need no import.
    internal static class NamespaceMarker
    {
    }
}
