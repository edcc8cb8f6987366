// Stand-in for Oracle's client and server: hands every call on to MariaDB through MySqlConnector.
// OracleDataReader: gives values as Oracle does (numbers as decimal, names looked up ignoring case).
using System;
using System.Collections.Generic;
using System.Data;
using MySqlConnector;

namespace System.Data.OracleClient
{
	// Reads the whole result at once: Oracle lets a connection run further commands while a reader is open.
	public sealed class OracleDataReader
	{
		readonly string[] names;
		readonly Type[] types;
		readonly List<object[]> rows = new List<object[]>();
		int pos = -1;
		bool closed;

		internal OracleDataReader(MySqlDataReader reader)
		{
			int n = reader.FieldCount;
			names = new string[n];
			types = new Type[n];
			for (int i = 0; i < n; i++)
			{
				names[i] = reader.GetName(i);
				types[i] = ToOracle(reader.GetFieldType(i));
			}
			while (reader.Read())
			{
				object[] row = new object[n];
				for (int i = 0; i < n; i++)
					row[i] = ToOracle(reader.GetValue(i));
				rows.Add(row);
			}
		}

		public int FieldCount
		{
			get { return names.Length; }
		}

		public object this[int i]
		{
			get { return GetValue(i); }
		}

		public object this[string name]
		{
			get { return GetValue(GetOrdinal(name)); }
		}

		public bool Read()
		{
			if (closed)
				throw new InvalidOperationException("The reader is closed.");
			if (pos < rows.Count)
				pos++;
			return pos < rows.Count;
		}

		public string GetName(int i)
		{
			return names[i];
		}

		public int GetOrdinal(string name)
		{
			for (int i = 0; i < names.Length; i++)
				if (string.Equals(names[i], name, StringComparison.OrdinalIgnoreCase))
					return i;
			throw new IndexOutOfRangeException(name);
		}

		public Type GetFieldType(int i)
		{
			return types[i];
		}

		public object GetValue(int i)
		{
			if (closed || pos < 0 || pos >= rows.Count)
				throw new InvalidOperationException("No data exists for the row/column.");
			return rows[pos][i];
		}

		public void Close()
		{
			closed = true;
		}

		// Oracle hands every NUMBER over as decimal
		internal static object ToOracle(object v)
		{
			if (v == null)
				return DBNull.Value;
			if (v is long || v is int || v is short || v is sbyte || v is byte || v is ulong || v is uint || v is ushort)
				return Convert.ToDecimal(v);
			if (v is double || v is float)
				return Convert.ToDecimal(v);
			if (v is bool)
				return (bool)v ? 1m : 0m;
			return v;
		}

		internal static Type ToOracle(Type t)
		{
			if (t == typeof(long) || t == typeof(int) || t == typeof(short) || t == typeof(sbyte) || t == typeof(byte)
				|| t == typeof(ulong) || t == typeof(uint) || t == typeof(ushort) || t == typeof(double) || t == typeof(float) || t == typeof(bool))
				return typeof(decimal);
			return t;
		}
	}
}
