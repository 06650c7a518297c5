/*
 * SQL Server stand-in: SQL Server cannot run here, so UseSqlServer opens PostgreSQL through Npgsql.
 * The connection is wrapped in a ProcedureCallConnection (owned and disposed by the context), so
 * that T-SQL procedure calls are rewritten both in EF's own commands (ProcedureCallInterceptor)
 * and in commands the code creates from GetDbConnection().
 * SQL Server's datetime/datetime2 carry no time zone, so DateTime maps to PostgreSQL's
 * "timestamp without time zone" and values of any DateTimeKind are stored as given (Npgsql's
 * legacy timestamp behaviour, switched on before Npgsql is first used).
 */
using Npgsql;

namespace Microsoft.EntityFrameworkCore
{
    public static class SqlServerStandIn
    {
        static SqlServerStandIn()
        {
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
        }

        public static DbContextOptionsBuilder UseSqlServer(this DbContextOptionsBuilder optionsBuilder, string connectionString)
            => optionsBuilder
                .UseNpgsql(new ProcedureCallConnection(new NpgsqlConnection(connectionString)), contextOwnsConnection: true)
                .AddInterceptors(new ProcedureCallInterceptor());

        public static DbContextOptionsBuilder<TContext> UseSqlServer<TContext>(this DbContextOptionsBuilder<TContext> optionsBuilder, string connectionString)
            where TContext : DbContext
            => (DbContextOptionsBuilder<TContext>)UseSqlServer((DbContextOptionsBuilder)optionsBuilder, connectionString);
    }
}
