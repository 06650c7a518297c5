/*
 * SQL Server stand-in: commands that the given code builds by hand from
 * context.Database.GetDbConnection().CreateCommand() do not pass EF's interceptors, so the
 * connection handed to EF is this thin wrapper over an NpgsqlConnection. Its commands rewrite a
 * T-SQL procedure call (ProcedureCallInterceptor.Rewrite) just before they run; everything else
 * goes to Npgsql unchanged.
 */
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using Npgsql;

namespace Microsoft.EntityFrameworkCore
{
    public sealed class ProcedureCallConnection : DbConnection
    {
        public NpgsqlConnection Inner { get; }

        public ProcedureCallConnection(NpgsqlConnection inner)
        {
            Inner = inner;
            Inner.StateChange += (s, e) => OnStateChange(e);
        }

        [AllowNull]
        public override string ConnectionString { get => Inner.ConnectionString; set => Inner.ConnectionString = value; }
        public override string Database => Inner.Database;
        public override string DataSource => Inner.DataSource;
        /// <summary>
        /// Reports the PostgreSQL server's version string rather than a SQL Server one, so any code
        /// that reads ServerVersion sees Npgsql's value.
        /// </summary>
        public override string ServerVersion => Inner.ServerVersion;
        public override ConnectionState State => Inner.State;
        public override int ConnectionTimeout => Inner.ConnectionTimeout;

        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);
        public override void Open() => Inner.Open();
        public override Task OpenAsync(CancellationToken cancellationToken) => Inner.OpenAsync(cancellationToken);
        public override void Close() => Inner.Close();
        public override Task CloseAsync() => Inner.CloseAsync();

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
            => new ProcedureCallTransaction(Inner.BeginTransaction(isolationLevel), this);
        protected override async ValueTask<DbTransaction> BeginDbTransactionAsync(IsolationLevel isolationLevel, CancellationToken cancellationToken)
            => new ProcedureCallTransaction(await Inner.BeginTransactionAsync(isolationLevel, cancellationToken), this);

        public override void EnlistTransaction(System.Transactions.Transaction transaction) => Inner.EnlistTransaction(transaction);
        public override DataTable GetSchema() => Inner.GetSchema();
        public override DataTable GetSchema(string collectionName) => Inner.GetSchema(collectionName);
        public override DataTable GetSchema(string collectionName, string[] restrictionValues) => Inner.GetSchema(collectionName, restrictionValues);

        protected override DbCommand CreateDbCommand() => new ProcedureCallCommand(Inner.CreateCommand(), this);

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }

        public override ValueTask DisposeAsync() => Inner.DisposeAsync();
    }

    /// <summary>An NpgsqlCommand whose text is rewritten from a T-SQL procedure call when it runs.</summary>
    public sealed class ProcedureCallCommand : DbCommand
    {
        private readonly NpgsqlCommand _inner;
        private ProcedureCallConnection _connection;

        public ProcedureCallCommand(NpgsqlCommand inner, ProcedureCallConnection connection)
        {
            _inner = inner;
            _connection = connection;
        }

        [AllowNull]
        public override string CommandText { get => _inner.CommandText; set => _inner.CommandText = value; }
        public override int CommandTimeout { get => _inner.CommandTimeout; set => _inner.CommandTimeout = value; }
        public override CommandType CommandType { get => _inner.CommandType; set => _inner.CommandType = value; }
        public override bool DesignTimeVisible { get => _inner.DesignTimeVisible; set => _inner.DesignTimeVisible = value; }
        public override UpdateRowSource UpdatedRowSource { get => _inner.UpdatedRowSource; set => _inner.UpdatedRowSource = value; }

        protected override DbConnection DbConnection
        {
            get => _connection;
            set
            {
                _connection = (ProcedureCallConnection)value;
                _inner.Connection = _connection?.Inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection => _inner.Parameters;

        private ProcedureCallTransaction _transaction;

        protected override DbTransaction DbTransaction
        {
            get => _transaction;
            set
            {
                _transaction = (ProcedureCallTransaction)value;
                _inner.Transaction = _transaction?.Inner;
            }
        }

        private void Fix() => _inner.CommandText = ProcedureCallInterceptor.Rewrite(_inner.CommandText);

        public override void Cancel() => _inner.Cancel();
        public override void Prepare() { Fix(); _inner.Prepare(); }
        protected override DbParameter CreateDbParameter() => _inner.CreateParameter();

        public override int ExecuteNonQuery() { Fix(); return _inner.ExecuteNonQuery(); }
        public override Task<int> ExecuteNonQueryAsync(CancellationToken cancellationToken) { Fix(); return _inner.ExecuteNonQueryAsync(cancellationToken); }
        public override object ExecuteScalar() { Fix(); return _inner.ExecuteScalar(); }
        public override Task<object> ExecuteScalarAsync(CancellationToken cancellationToken) { Fix(); return _inner.ExecuteScalarAsync(cancellationToken); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { Fix(); return _inner.ExecuteReader(behavior); }
        protected override async Task<DbDataReader> ExecuteDbDataReaderAsync(CommandBehavior behavior, CancellationToken cancellationToken)
        { Fix(); return await _inner.ExecuteReaderAsync(behavior, cancellationToken); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _inner.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>An NpgsqlTransaction that reports the wrapping connection as its own.</summary>
    public sealed class ProcedureCallTransaction : DbTransaction
    {
        public NpgsqlTransaction Inner { get; }
        private readonly ProcedureCallConnection _connection;

        public ProcedureCallTransaction(NpgsqlTransaction inner, ProcedureCallConnection connection)
        {
            Inner = inner;
            _connection = connection;
        }

        protected override DbConnection DbConnection => _connection;
        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;
        public override bool SupportsSavepoints => Inner.SupportsSavepoints;

        public override void Commit() => Inner.Commit();
        public override Task CommitAsync(CancellationToken cancellationToken = default) => Inner.CommitAsync(cancellationToken);
        public override void Rollback() => Inner.Rollback();
        public override Task RollbackAsync(CancellationToken cancellationToken = default) => Inner.RollbackAsync(cancellationToken);
        public override void Save(string savepointName) => Inner.Save(savepointName);
        public override Task SaveAsync(string savepointName, CancellationToken cancellationToken = default) => Inner.SaveAsync(savepointName, cancellationToken);
        public override void Rollback(string savepointName) => Inner.Rollback(savepointName);
        public override Task RollbackAsync(string savepointName, CancellationToken cancellationToken = default) => Inner.RollbackAsync(savepointName, cancellationToken);
        public override void Release(string savepointName) => Inner.Release(savepointName);
        public override Task ReleaseAsync(string savepointName, CancellationToken cancellationToken = default) => Inner.ReleaseAsync(savepointName, cancellationToken);

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }

        public override ValueTask DisposeAsync() => Inner.DisposeAsync();
    }
}
