// Stand-in for Oracle's client and server: hands every call on to MariaDB through MySqlConnector.
// OracleParameter / OracleParameterCollection: binds by name; "" is sent as NULL, as Oracle does.
// A value given without a type goes as it is: a number stays a number, as Oracle compares it.
using System;
using System.Collections;
using System.Globalization;

namespace System.Data.OracleClient
{
	public sealed class OracleParameter
	{
		string name;
		OracleType? type;
		object value;

		public OracleParameter(string name, object value)
		{
			ParameterName = name;
			this.value = value;
		}

		public OracleParameter(string name, OracleType type)
		{
			ParameterName = name;
			this.type = type;
		}

		public string ParameterName
		{
			get { return name; }
			set { name = (value ?? "").TrimStart(':'); }
		}

		public object Value
		{
			get { return value; }
			set { this.value = value; }
		}

		// the value as MariaDB gets it
		internal object BoundValue()
		{
			object v = value;
			if (v == null || v is DBNull)
				return DBNull.Value;
			if (v is string && ((string)v).Length == 0)
				return DBNull.Value;
			bool text = type == OracleType.Char || type == OracleType.VarChar;
			if (text && !(v is string) && !(v is DateTime))
				return Convert.ToString(v, CultureInfo.InvariantCulture);
			return v;
		}
	}

	public sealed class OracleParameterCollection : IEnumerable
	{
		readonly ArrayList list = new ArrayList();

		public OracleParameter Add(OracleParameter p)
		{
			// Unlike the real collection, adding a parameter already held by another collection
			// does not throw here.
			list.Add(p);
			return p;
		}

		public OracleParameter Add(string name, OracleType type)
		{
			return Add(new OracleParameter(name, type));
		}

		public OracleParameter AddWithValue(string name, object value)
		{
			return Add(new OracleParameter(name, value));
		}

		public void Clear()
		{
			list.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}
}
