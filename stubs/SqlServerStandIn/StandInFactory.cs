// Stand-in for Microsoft SQL Server, which can't be had here: an ADO.NET provider that
// rewrites the T-SQL the pages send into SQLite's dialect and hands it on to Mono.Data.Sqlite.
// Registered in Web.config as invariant "SqlServerStandIn":
//   <add name="SQL Server stand-in" invariant="SqlServerStandIn" description="..."
//        type="SqlServerStandIn.StandInFactory, Rottebekaempelse" />
// Connection string: Data Source=|DataDirectory|geoenviron.db (|DataDirectory| is App_Data).
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>The provider factory that DbProviderFactories.GetFactory("SqlServerStandIn") returns.</summary>
    public sealed class StandInFactory : DbProviderFactory
    {
        public static readonly StandInFactory Instance = new StandInFactory();

        private StandInFactory()
        {
        }

        /// <summary>
        /// Only connections and data adapters are overridden; CreateCommand, CreateParameter and
        /// the rest fall back to DbProviderFactory, which returns null, unlike SqlClientFactory,
        /// which returns SqlClient objects.
        /// </summary>
        public override DbConnection CreateConnection()
        {
            return new StandInConnection();
        }

        public override DbDataAdapter CreateDataAdapter()
        {
            return new StandInDataAdapter();
        }
    }

    /// <summary>A SqliteConnection whose commands take T-SQL.</summary>
    public sealed class StandInConnection : DbConnection
    {
        private readonly SqliteConnection inner = new SqliteConnection();
        private string connectionString = "";

        static StandInConnection()
        {
            TSqlFunctions.Register();
        }

        /// <summary>The Mono.Data.Sqlite connection the statements go to.</summary>
        public SqliteConnection Inner
        {
            get { return inner; }
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value ?? "";
                inner.ConnectionString = ResolveDataDirectory(connectionString);
            }
        }

        /// <summary>Replaces |DataDirectory| by AppDomain's "DataDirectory" (ASP.NET: App_Data).</summary>
        public static string ResolveDataDirectory(string connectionString)
        {
            const string macro = "|DataDirectory|";
            int at = connectionString.IndexOf(macro, StringComparison.OrdinalIgnoreCase);
            if (at < 0)
            {
                return connectionString;
            }
            string directory = AppDomain.CurrentDomain.GetData("DataDirectory") as string;
            if (string.IsNullOrEmpty(directory))
            {
                directory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            }
            string rest = connectionString.Substring(at + macro.Length).TrimStart('\\', '/');
            string separator = directory.EndsWith("/", StringComparison.Ordinal) || directory.EndsWith("\\", StringComparison.Ordinal)
                ? "" : Path.DirectorySeparatorChar.ToString();
            return connectionString.Substring(0, at) + directory + separator + rest;
        }

        public override string Database
        {
            get { return inner.Database; }
        }

        public override string DataSource
        {
            get { return inner.DataSource; }
        }

        public override string ServerVersion
        {
            get { return inner.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return inner.State; }
        }

        public override void ChangeDatabase(string databaseName)
        {
            inner.ChangeDatabase(databaseName);
        }

        public override void Open()
        {
            inner.Open();
        }

        public override void Close()
        {
            inner.Close();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // The requested isolation level is ignored and Serializable is always used, unlike
            // SqlConnection, which begins the transaction at the level asked for.
            return inner.BeginTransaction(IsolationLevel.Serializable);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new StandInCommand { Connection = this };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A SqliteCommand that takes T-SQL: CommandText is rewritten by TSqlRewriter when run.</summary>
    public sealed class StandInCommand : DbCommand
    {
        private readonly SqliteCommand inner = new SqliteCommand();
        private StandInConnection connection;
        private string commandText = "";

        public override string CommandText
        {
            get { return commandText; }
            set { commandText = value ?? ""; }
        }

        public override int CommandTimeout
        {
            get { return inner.CommandTimeout; }
            set { inner.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return CommandType.Text; }
            set
            {
                // Only Text is accepted, unlike SqlCommand, which also runs
                // CommandType.StoredProcedure.
                if (value != CommandType.Text)
                {
                    throw new NotSupportedException("The SQL Server stand-in runs CommandType.Text only.");
                }
            }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return inner.UpdatedRowSource; }
            set { inner.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (StandInConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return inner.Parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return inner.Transaction; }
            set { inner.Transaction = (SqliteTransaction)value; }
        }

        public override void Cancel()
        {
            inner.Cancel();
        }

        protected override DbParameter CreateDbParameter()
        {
            return inner.CreateParameter();
        }

        public override int ExecuteNonQuery()
        {
            return Ready().ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            return Ready().ExecuteScalar();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return Ready().ExecuteReader(behavior);
        }

        public override void Prepare()
        {
            Ready().Prepare();
        }

        private SqliteCommand Ready()
        {
            inner.Connection = connection.Inner;
            inner.CommandText = TSqlRewriter.Rewrite(commandText);
            return inner;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A DbDataAdapter over StandInCommand (Fill runs SelectCommand's rewritten text).</summary>
    public sealed class StandInDataAdapter : DbDataAdapter
    {
    }
}
