// Stand-in for Oracle's client and server: hands every call on to MariaDB through MySqlConnector.
// OracleCommand: translates the Oracle SQL (OracleSql) and runs it on the connection's MariaDB session.
using System;
using System.Data;
using MySqlConnector;

namespace System.Data.OracleClient
{
	public sealed class OracleCommand
	{
		string commandText;
		OracleConnection connection;
		OracleTransaction transaction;
		readonly OracleParameterCollection parameters = new OracleParameterCollection();

		public OracleCommand()
		{
		}

		public OracleCommand(string commandText, OracleConnection connection)
		{
			this.commandText = commandText;
			this.connection = connection;
		}

		public string CommandText
		{
			get { return commandText; }
			set { commandText = value; }
		}

		public CommandType CommandType
		{
			get { return CommandType.Text; }
			// This stub throws for any type but Text, unlike System.Data.OracleClient, which also
			// runs stored procedures.
			set
			{
				if (value != CommandType.Text)
					throw new NotSupportedException("Only CommandType.Text is supported.");
			}
		}

		public OracleConnection Connection
		{
			get { return connection; }
			set { connection = value; }
		}

		public OracleTransaction Transaction
		{
			get { return transaction; }
			set { transaction = value; }
		}

		public OracleParameterCollection Parameters
		{
			get { return parameters; }
		}

		public int ExecuteNonQuery()
		{
			using (MySqlCommand cmd = Build())
				return cmd.ExecuteNonQuery();
		}

		public object ExecuteScalar()
		{
			using (MySqlCommand cmd = Build())
			using (MySqlDataReader r = cmd.ExecuteReader())
			{
				if (!r.Read() || r.FieldCount == 0)
					return null;
				return OracleDataReader.ToOracle(r.GetValue(0));
			}
		}

		public OracleDataReader ExecuteReader()
		{
			// The whole result is read into memory before returning, unlike
			// System.Data.OracleClient, whose reader fetches rows from the server as Read
			// advances.
			using (MySqlCommand cmd = Build())
			using (MySqlDataReader r = cmd.ExecuteReader())
				return new OracleDataReader(r);
		}

		internal MySqlCommand Build()
		{
			if (connection == null || connection.Inner == null)
				throw new InvalidOperationException("The connection is not open.");
			MySqlCommand cmd = new MySqlCommand(OracleSql.Translate(commandText), connection.Inner);
			if (transaction != null)
				cmd.Transaction = transaction.Inner;
			foreach (OracleParameter p in parameters)
				cmd.Parameters.AddWithValue("@" + p.ParameterName.ToLowerInvariant(), p.BoundValue());
			return cmd;
		}
	}
}
