/*
 * SQL Server stand-in: SQL Server cannot run here, so UseSqlServer opens PostgreSQL through Npgsql.
 */
using Npgsql;

namespace Microsoft.EntityFrameworkCore
{
    public static class SqlServerStandIn
    {
        public static DbContextOptionsBuilder UseSqlServer(this DbContextOptionsBuilder optionsBuilder, string connectionString)
            => optionsBuilder.UseNpgsql(connectionString).AddInterceptors(new ProcedureCallInterceptor());

        public static DbContextOptionsBuilder<TContext> UseSqlServer<TContext>(this DbContextOptionsBuilder<TContext> optionsBuilder, string connectionString)
            where TContext : DbContext
            => (DbContextOptionsBuilder<TContext>)UseSqlServer((DbContextOptionsBuilder)optionsBuilder, connectionString);
    }
}
