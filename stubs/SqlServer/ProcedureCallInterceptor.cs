/*
 * SQL Server stand-in: rewrites T-SQL stored procedure calls into PostgreSQL set-returning function
 * calls before EF runs them, e.g. "EXEC [dbo].[SP_GetTruck] @Search=@p0, @Page=@p1" becomes
 * "SELECT * FROM sp_gettruck(@p0, @p1)". Argument expressions stay in their order.
 */
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.EntityFrameworkCore.Diagnostics;

namespace Microsoft.EntityFrameworkCore
{
    public sealed class ProcedureCallInterceptor : DbCommandInterceptor
    {
        // optional EXEC/EXECUTE, optional [dbo]. / dbo., procedure name (bracketed or bare), then arguments
        private static readonly Regex Call = new Regex(
            @"^\s*(?:EXEC(?:UTE)?\s+)?(?:\[?dbo\]?\.)?\[?(?<name>[A-Za-z_][A-Za-z0-9_]*)\]?(?<args>(?:\s+.*)?)\s*;?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);

        private static readonly Regex NamedArg = new Regex(@"^\s*@\w+\s*=\s*(?<value>.+?)\s*$", RegexOptions.Singleline);

        /// <summary>Returns the PostgreSQL form of a procedure call, or the text unchanged when it is not one.</summary>
        public static string Rewrite(string sql)
        {
            if (string.IsNullOrWhiteSpace(sql)) return sql;
            var trimmed = sql.Trim();
            bool hasExec = Regex.IsMatch(trimmed, @"^EXEC(UTE)?\s", RegexOptions.IgnoreCase);
            // Without EXEC only a single word (optionally followed by @arguments) counts as a call.
            if (!hasExec && !Regex.IsMatch(trimmed, @"^(\[?dbo\]?\.)?\[?[A-Za-z_][A-Za-z0-9_]*\]?(\s+@.*)?;?$", RegexOptions.IgnoreCase | RegexOptions.Singleline))
                return sql;
            var m = Call.Match(trimmed);
            if (!m.Success) return sql;
            var name = m.Groups["name"].Value.ToLowerInvariant();
            if (name is "select" or "with" or "insert" or "update" or "delete" or "begin" or "commit" or "rollback" or "savepoint" or "release") return sql;
            var args = new List<string>();
            foreach (var part in SplitArgs(m.Groups["args"].Value))
            {
                if (string.IsNullOrWhiteSpace(part)) continue;
                var named = NamedArg.Match(part);
                // "@UserId" alone (positional parameter) is kept as it is
                args.Add(named.Success ? named.Groups["value"].Value : part.Trim());
            }
            return $"SELECT * FROM {name}({string.Join(", ", args)})";
        }

        // splits on commas outside quotes and parentheses
        private static IEnumerable<string> SplitArgs(string s)
        {
            var sb = new System.Text.StringBuilder();
            int depth = 0; bool quote = false;
            foreach (var c in s)
            {
                if (c == '\'') quote = !quote;
                else if (!quote && c == '(') depth++;
                else if (!quote && c == ')') depth--;
                if (c == ',' && !quote && depth == 0) { yield return sb.ToString(); sb.Clear(); continue; }
                sb.Append(c);
            }
            yield return sb.ToString();
        }

        private static void Fix(DbCommand command) => command.CommandText = Rewrite(command.CommandText);

        public override InterceptionResult<DbDataReader> ReaderExecuting(DbCommand command, CommandEventData eventData, InterceptionResult<DbDataReader> result)
        { Fix(command); return result; }

        public override ValueTask<InterceptionResult<DbDataReader>> ReaderExecutingAsync(DbCommand command, CommandEventData eventData, InterceptionResult<DbDataReader> result, CancellationToken cancellationToken = default)
        { Fix(command); return ValueTask.FromResult(result); }

        public override InterceptionResult<object> ScalarExecuting(DbCommand command, CommandEventData eventData, InterceptionResult<object> result)
        { Fix(command); return result; }

        public override ValueTask<InterceptionResult<object>> ScalarExecutingAsync(DbCommand command, CommandEventData eventData, InterceptionResult<object> result, CancellationToken cancellationToken = default)
        { Fix(command); return ValueTask.FromResult(result); }

        public override InterceptionResult<int> NonQueryExecuting(DbCommand command, CommandEventData eventData, InterceptionResult<int> result)
        { Fix(command); return result; }

        public override ValueTask<InterceptionResult<int>> NonQueryExecutingAsync(DbCommand command, CommandEventData eventData, InterceptionResult<int> result, CancellationToken cancellationToken = default)
        { Fix(command); return ValueTask.FromResult(result); }
    }
}
