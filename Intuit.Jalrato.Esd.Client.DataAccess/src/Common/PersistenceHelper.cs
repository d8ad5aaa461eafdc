using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Intuit.Jalrato.Esd.Client.DataAccess.Specific.Exceptions;
using Intuit.Jalrato.Esd.Client.DataAccess.Specific.Utilities;
using Microsoft.Data.Sqlite;

namespace Intuit.Jalrato.Esd.Client.DataAccess.Common
{
    /// <summary>
    /// Runs the data accessors' SQL on one SQLite store file. Values come back typed by the
    /// declared column type (BIT as bool, INT as int, INTEGER/BIGINT as long, DATETIME as
    /// DateTime) and NULL as null. "@@IDENTITY" is answered with SQLite's last_insert_rowid().
    /// </summary>
    public class PersistenceHelper
    {
        private static readonly Regex sIdentity = new Regex("@@IDENTITY", RegexOptions.IgnoreCase);

        private readonly string mFile;
        private readonly bool mCreate;
        private readonly string mConnectionString;

        static PersistenceHelper()
        {
            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_e_sqlite3());
        }

        public PersistenceHelper(string file)
            : this(file, SqliteOpenMode.ReadWrite)
        {
        }

        internal PersistenceHelper(string file, SqliteOpenMode mode)
        {
            mFile = file;
            mCreate = mode == SqliteOpenMode.ReadWriteCreate;
            mConnectionString = new SqliteConnectionStringBuilder
            {
                DataSource = file,
                Mode = mode,
                ForeignKeys = true,
                Pooling = false
            }.ToString();
        }

        /// <summary>
        /// Opens a connection to the store; a missing store file is not created.
        /// </summary>
        public DbConnection OpenConnection()
        {
            if (!mCreate && !File.Exists(mFile))
                throw new PersistentStoreNotFoundException(mFile);
            var connection = new StoreConnection(mConnectionString);
            connection.Open();
            return connection;
        }

        public int ExecuteNonQuery(DbCommand command)
        {
            return Prepare(command).ExecuteNonQuery();
        }

        public int ExecuteNonQuery(string commandText)
        {
            return ExecuteNonQuery(commandText, new object[0]);
        }

        /// <summary>
        /// Runs a statement on its own connection; the values fill @p0, @p1, ... in order.
        /// </summary>
        public int ExecuteNonQuery(string commandText, params object[] values)
        {
            using (DbConnection connection = OpenConnection())
            using (DbCommand command = CreateCommand(connection, commandText, values))
            {
                return ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// The first column of the first row, or null when there is no row or the value is NULL.
        /// </summary>
        public object ExecuteScalar(DbCommand command)
        {
            List<object[]> rows = ExecuteReader(command);
            return rows.Count == 0 ? null : rows[0][0];
        }

        public List<object[]> ExecuteReader(DbCommand command)
        {
            var rows = new List<object[]>();
            using (DbDataReader reader = Prepare(command).ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    for (int i = 0; i < row.Length; i++)
                        row[i] = GetValue(reader, i);
                    rows.Add(row);
                }
            }
            return rows;
        }

        public List<object[]> ExecuteNonTransactedReader(string commandText)
        {
            return ExecuteNonTransactedReader(commandText, new object[0]);
        }

        public List<object[]> ExecuteNonTransactedReader(string commandText, params object[] values)
        {
            using (DbConnection connection = OpenConnection())
            using (DbCommand command = CreateCommand(connection, commandText, values))
            {
                return ExecuteReader(command);
            }
        }

        public object ExecuteNonTransactedScalar(string commandText)
        {
            return ExecuteNonTransactedScalar(commandText, new object[0]);
        }

        public object ExecuteNonTransactedScalar(string commandText, params object[] values)
        {
            List<object[]> rows = ExecuteNonTransactedReader(commandText, values);
            return rows.Count == 0 ? null : rows[0][0];
        }

        private static DbCommand CreateCommand(DbConnection connection, string commandText, object[] values)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandText = commandText;
            for (int i = 0; i < values.Length; i++)
            {
                object value = values[i];
                if (value is DateTime)
                    value = ((DateTime) value).ToUniversalTime().ToString(SqlFormatter.DATE_TIME_FORMAT, CultureInfo.InvariantCulture);
                ((SqliteCommand) command).Parameters.AddWithValue("@p" + i, value ?? DBNull.Value);
            }
            return command;
        }

        private static DbCommand Prepare(DbCommand command)
        {
            command.CommandText = sIdentity.Replace(command.CommandText, "last_insert_rowid()");
            return command;
        }

        private static object GetValue(DbDataReader reader, int i)
        {
            if (reader.IsDBNull(i))
                return null;
            string type = reader.GetDataTypeName(i).ToUpperInvariant();
            int paren = type.IndexOf('(');
            switch (paren < 0 ? type : type.Substring(0, paren).Trim())
            {
                case "BIT":
                    return reader.GetBoolean(i);
                case "INT":
                    return reader.GetInt32(i);
                case "INTEGER":
                case "BIGINT":
                    return reader.GetInt64(i);
                case "DATETIME":
                    return reader.GetDateTime(i);
                case "FLOAT":
                case "REAL":
                    return reader.GetDouble(i);
                default:
                    return reader.GetValue(i);
            }
        }

        /// <summary>
        /// The accessors open a transaction around a group of statements and never commit it,
        /// as the original store engine allowed: there each statement run outside the
        /// transaction committed on its own. This connection keeps that: the transaction it
        /// hands out only marks the group, and every statement commits by itself.
        /// </summary>
        private sealed class StoreConnection : SqliteConnection
        {
            public StoreConnection(string connectionString)
                : base(connectionString)
            {
            }

            protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
            {
                return new StatementTransaction(this, isolationLevel);
            }
        }

        private sealed class StatementTransaction : DbTransaction
        {
            private readonly DbConnection mConnection;
            private readonly IsolationLevel mIsolationLevel;

            public StatementTransaction(DbConnection connection, IsolationLevel isolationLevel)
            {
                mConnection = connection;
                mIsolationLevel = isolationLevel;
            }

            public override IsolationLevel IsolationLevel
            {
                get { return mIsolationLevel; }
            }

            protected override DbConnection DbConnection
            {
                get { return mConnection; }
            }

            public override void Commit()
            {
            }

            public override void Rollback()
            {
            }
        }
    }
}
