// Stand-in for Oracle's client and server: hands every call on to MariaDB through MySqlConnector.
// OracleDataAdapter: Fill reads the select through OracleDataReader, so numbers land as decimal.
using System;
using System.Data;

namespace System.Data.OracleClient
{
	public sealed class OracleDataAdapter
	{
		readonly OracleCommand selectCommand;

		public OracleDataAdapter(string selectCommandText, string connectionString)
		{
			selectCommand = new OracleCommand(selectCommandText, new OracleConnection(connectionString));
		}

		public OracleCommand SelectCommand
		{
			get { return selectCommand; }
		}

		public int Fill(DataTable dataTable)
		{
			OracleConnection conn = selectCommand.Connection;
			conn.Open();
			try
			{
				OracleDataReader r = selectCommand.ExecuteReader();
				int n = r.FieldCount;
				int[] cols = new int[n];
				for (int i = 0; i < n; i++)
				{
					string name = r.GetName(i);
					int c = dataTable.Columns.IndexOf(name);
					if (c < 0 || Array.IndexOf(cols, c, 0, i) >= 0)
					{
						// a repeated name gets a number, as DbDataAdapter does
						string unique = name;
						for (int k = 1; dataTable.Columns.Contains(unique); k++)
							unique = name + k;
						c = dataTable.Columns.Add(unique, r.GetFieldType(i)).Ordinal;
					}
					cols[i] = c;
				}
				int rows = 0;
				dataTable.BeginLoadData();
				while (r.Read())
				{
					DataRow row = dataTable.NewRow();
					for (int i = 0; i < n; i++)
						row[cols[i]] = r.GetValue(i);
					dataTable.Rows.Add(row);
					row.AcceptChanges();
					rows++;
				}
				dataTable.EndLoadData();
				return rows;
			}
			finally
			{
				conn.Close();
			}
		}
	}
}
