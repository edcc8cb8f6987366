// Stand-in for Oracle's client and server: hands every call on to MariaDB through MySqlConnector.
// OracleParameter / OracleParameterCollection: binds by name; "" is sent as NULL, as Oracle does.
using System;
using System.Collections;
using System.Globalization;

namespace System.Data.OracleClient
{
	public sealed class OracleParameter
	{
		string name;
		OracleType type = OracleType.VarChar;
		object value;
		int size;

		public OracleParameter()
		{
		}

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

		public OracleParameter(string name, OracleType type, int size)
		{
			ParameterName = name;
			this.type = type;
			this.size = size;
		}

		public string ParameterName
		{
			get { return name; }
			set { name = (value ?? "").TrimStart(':'); }
		}

		public OracleType OracleType
		{
			get { return type; }
			set { type = value; }
		}

		public int Size
		{
			get { return size; }
			set { size = value; }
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
			bool text = type == OracleType.Char || type == OracleType.VarChar || type == OracleType.NChar || type == OracleType.NVarChar;
			if (text && !(v is string) && !(v is DateTime))
				return Convert.ToString(v, CultureInfo.InvariantCulture);
			return v;
		}
	}

	public sealed class OracleParameterCollection : IEnumerable
	{
		readonly ArrayList list = new ArrayList();

		public int Count
		{
			get { return list.Count; }
		}

		public OracleParameter this[int index]
		{
			get { return (OracleParameter)list[index]; }
		}

		public OracleParameter this[string name]
		{
			get
			{
				int i = IndexOf(name);
				if (i < 0)
					throw new IndexOutOfRangeException("No parameter named " + name);
				return (OracleParameter)list[i];
			}
		}

		public OracleParameter Add(OracleParameter p)
		{
			list.Add(p);
			return p;
		}

		public OracleParameter Add(string name, OracleType type)
		{
			return Add(new OracleParameter(name, type));
		}

		public OracleParameter Add(string name, OracleType type, int size)
		{
			return Add(new OracleParameter(name, type, size));
		}

		public OracleParameter AddWithValue(string name, object value)
		{
			return Add(new OracleParameter(name, value));
		}

		public bool Contains(string name)
		{
			return IndexOf(name) >= 0;
		}

		public int IndexOf(string name)
		{
			string n = (name ?? "").TrimStart(':');
			for (int i = 0; i < list.Count; i++)
				if (string.Equals(((OracleParameter)list[i]).ParameterName, n, StringComparison.OrdinalIgnoreCase))
					return i;
			return -1;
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
