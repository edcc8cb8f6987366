// Stand-in for Oracle's client and server: hands every call on to MariaDB through MySqlConnector.
// OracleTransaction: a local transaction of the connection; closing the connection before Commit rolls it back.
using System;
using MySqlConnector;

namespace System.Data.OracleClient
{
	public sealed class OracleTransaction
	{
		readonly MySqlTransaction inner;

		internal OracleTransaction(MySqlTransaction inner)
		{
			this.inner = inner;
		}

		internal MySqlTransaction Inner
		{
			get { return inner; }
		}

		public void Commit()
		{
			inner.Commit();
		}
	}
}
