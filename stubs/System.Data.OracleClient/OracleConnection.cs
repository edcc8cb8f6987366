// Stand-in for Oracle's client and server: hands every call on to MariaDB through MySqlConnector.
// OracleConnection: maps the Oracle connection string to MariaDB and sets the session to Oracle mode.
using System;
using System.Data;
using MySqlConnector;

namespace System.Data.OracleClient
{
	public sealed class OracleConnection
	{
		string connectionString;
		MySqlConnection inner;

		public OracleConnection(string connectionString)
		{
			this.connectionString = connectionString;
		}

		internal MySqlConnection Inner
		{
			get { return inner; }
		}

		public void Open()
		{
			if (inner != null && inner.State == ConnectionState.Open)
				throw new InvalidOperationException("The connection is already open.");
			inner = new MySqlConnection(ToMariaDb(connectionString));
			inner.Open();
			using (MySqlCommand cmd = new MySqlCommand("SET sql_mode='ORACLE,EMPTY_STRING_IS_NULL,NO_BACKSLASH_ESCAPES', time_zone='SYSTEM'", inner))
				cmd.ExecuteNonQuery();
		}

		public OracleTransaction BeginTransaction()
		{
			if (inner == null)
				throw new InvalidOperationException("The connection is not open.");
			return new OracleTransaction(inner.BeginTransaction());
		}

		public void Close()
		{
			if (inner != null)
			{
				inner.Dispose();
				inner = null;
			}
		}

		// "Data Source=host[:port]/service;User ID=u;Password=p" -> MariaDB connection string
		internal static string ToMariaDb(string oracle)
		{
			MySqlConnectionStringBuilder b = new MySqlConnectionStringBuilder();
			b.Server = "127.0.0.1";
			b.Port = 3306;
			// Keys other than data source, server, user and password are dropped, so options such
			// as Pooling or Integrated Security have no effect here, unlike
			// System.Data.OracleClient, which honours them.
			foreach (string part in (oracle ?? "").Split(';'))
			{
				int eq = part.IndexOf('=');
				if (eq < 0)
					continue;
				string key = part.Substring(0, eq).Trim().ToLowerInvariant().Replace(" ", "");
				string val = part.Substring(eq + 1).Trim();
				if (key == "datasource" || key == "server")
				{
					string host = val;
					int slash = host.IndexOf('/');
					if (slash >= 0)
					{
						b.Database = host.Substring(slash + 1);
						host = host.Substring(0, slash);
					}
					int colon = host.IndexOf(':');
					if (colon >= 0)
					{
						b.Port = uint.Parse(host.Substring(colon + 1));
						host = host.Substring(0, colon);
					}
					b.Server = host == "localhost" || host == "" ? "127.0.0.1" : host;
				}
				else if (key == "userid" || key == "user" || key == "uid")
					b.UserID = val;
				else if (key == "password" || key == "pwd")
					b.Password = val;
			}
			b.CharacterSet = "utf8mb4";
			b.ConvertZeroDateTime = true;
			b.TreatTinyAsBoolean = false;
			b.GuidFormat = MySqlGuidFormat.None;
			b.NoBackslashEscapes = true;
			b.Pooling = true;
			return b.ConnectionString;
		}
	}
}
