// Stand-in for Oracle's client and server: hands every call on to MariaDB through MySqlConnector.
// OracleSql: rewrites the Oracle SQL that MariaDB's ORACLE sql_mode does not take:
//   :name binds -> @name, (+) outer joins -> LEFT JOIN ... ON, DELETE t -> DELETE FROM t,
//   TO_NUMBER / TO_DATE / TO_CHAR(number, '00') -> MariaDB functions.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.OracleClient
{
	internal static class OracleSql
	{
		enum Kind { Ws, Comment, Str, Word, Bind, Punct, Outer, Group }

		sealed class Node
		{
			public Kind Kind;
			public string Text;
			public List<Node> Kids;

			public Node(Kind kind, string text)
			{
				Kind = kind;
				Text = text;
			}

			public bool Is(string word)
			{
				return Kind == Kind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
			}
		}

		public static string Translate(string sql)
		{
			if (string.IsNullOrEmpty(sql))
				return sql;
			List<Node> tree = Parse(sql);
			if (tree == null)
				return sql;
			StringBuilder sb = new StringBuilder();
			Emit(Rewrite(tree), sb);
			return sb.ToString();
		}

		// ---- tokens and tree ----

		static List<Node> Parse(string s)
		{
			Stack<List<Node>> stack = new Stack<List<Node>>();
			List<Node> cur = new List<Node>();
			int i = 0;
			while (i < s.Length)
			{
				char c = s[i];
				int j = i + 1;
				if (char.IsWhiteSpace(c))
				{
					while (j < s.Length && char.IsWhiteSpace(s[j]))
						j++;
					cur.Add(new Node(Kind.Ws, s.Substring(i, j - i)));
				}
				else if (c == '-' && j < s.Length && s[j] == '-')
				{
					while (j < s.Length && s[j] != '\n')
						j++;
					cur.Add(new Node(Kind.Comment, s.Substring(i, j - i)));
				}
				else if (c == '/' && j < s.Length && s[j] == '*')
				{
					int e = s.IndexOf("*/", j + 1, StringComparison.Ordinal);
					j = e < 0 ? s.Length : e + 2;
					cur.Add(new Node(Kind.Comment, s.Substring(i, j - i)));
				}
				else if (c == '\'' || c == '"')
				{
					while (j < s.Length)
					{
						if (s[j] == c)
						{
							if (j + 1 < s.Length && s[j + 1] == c)
								j += 2;
							else
								break;
						}
						else
							j++;
					}
					j = Math.Min(j + 1, s.Length);
					cur.Add(new Node(c == '\'' ? Kind.Str : Kind.Word, s.Substring(i, j - i)));
				}
				else if (c == ':' && j < s.Length && (char.IsLetter(s[j]) || s[j] == '_'))
				{
					while (j < s.Length && IsWordChar(s[j]))
						j++;
					cur.Add(new Node(Kind.Bind, s.Substring(i, j - i)));
				}
				else if (IsWordChar(c))
				{
					while (j < s.Length && IsWordChar(s[j]))
						j++;
					cur.Add(new Node(Kind.Word, s.Substring(i, j - i)));
				}
				else if (c == '(')
				{
					Match m = Regex.Match(s.Substring(i), @"^\(\s*\+\s*\)");
					if (m.Success)
					{
						j = i + m.Length;
						cur.Add(new Node(Kind.Outer, m.Value));
					}
					else
					{
						Node g = new Node(Kind.Group, "");
						g.Kids = new List<Node>();
						cur.Add(g);
						stack.Push(cur);
						cur = g.Kids;
					}
				}
				else if (c == ')')
				{
					if (stack.Count == 0)
						return null;
					cur = stack.Pop();
				}
				else
					cur.Add(new Node(Kind.Punct, c.ToString()));
				i = j;
			}
			return stack.Count == 0 ? cur : null;
		}

		static bool IsWordChar(char c)
		{
			return char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#';
		}

		static void Emit(List<Node> list, StringBuilder sb)
		{
			foreach (Node n in list)
			{
				if (n.Kind == Kind.Group)
				{
					sb.Append('(');
					Emit(n.Kids, sb);
					sb.Append(')');
				}
				else
					sb.Append(n.Text);
			}
		}

		static bool Blank(Node n)
		{
			return n.Kind == Kind.Ws || n.Kind == Kind.Comment;
		}

		static int NextSig(List<Node> list, int i)
		{
			while (i < list.Count && Blank(list[i]))
				i++;
			return i;
		}

		static int PrevSig(List<Node> list, int i)
		{
			while (i >= 0 && Blank(list[i]))
				i--;
			return i;
		}

		static List<Node> Trim(List<Node> list)
		{
			int a = 0, b = list.Count;
			while (a < b && Blank(list[a]))
				a++;
			while (b > a && Blank(list[b - 1]))
				b--;
			return list.GetRange(a, b - a);
		}

		static List<List<Node>> Split(List<Node> list, string sep)
		{
			List<List<Node>> parts = new List<List<Node>>();
			List<Node> cur = new List<Node>();
			foreach (Node n in list)
			{
				if (n.Kind == Kind.Punct && n.Text == sep)
				{
					parts.Add(cur);
					cur = new List<Node>();
				}
				else
					cur.Add(n);
			}
			parts.Add(cur);
			return parts;
		}

		static Node Word(string text)
		{
			return new Node(Kind.Word, text);
		}

		static Node Group(params List<Node>[] args)
		{
			Node g = new Node(Kind.Group, "");
			g.Kids = new List<Node>();
			for (int i = 0; i < args.Length; i++)
			{
				if (i > 0)
					g.Kids.Add(new Node(Kind.Punct, ", "));
				g.Kids.AddRange(args[i]);
			}
			return g;
		}

		static List<Node> Call(string fn, params List<Node>[] args)
		{
			return new List<Node> { Word(fn), Group(args) };
		}

		static List<Node> Text(string text)
		{
			return new List<Node> { Word(text) };
		}

		// ---- rewriting, innermost first ----

		static List<Node> Rewrite(List<Node> list)
		{
			List<Node> res = new List<Node>();
			for (int i = 0; i < list.Count; i++)
			{
				Node n = list[i];
				if (n.Kind == Kind.Group)
				{
					Node g = new Node(Kind.Group, "");
					g.Kids = Rewrite(n.Kids);
					res.Add(g);
				}
				else if (n.Kind == Kind.Bind)
					res.Add(Word("@" + n.Text.Substring(1).ToLowerInvariant()));
				else
					res.Add(n);
			}
			res = Functions(res);
			FixDelete(res);
			if (HasOuter(res))
				res = OuterJoins(res);
			return res;
		}

		// TO_NUMBER, TO_DATE, TO_CHAR(number, fmt)
		static List<Node> Functions(List<Node> list)
		{
			List<Node> res = new List<Node>();
			for (int i = 0; i < list.Count; i++)
			{
				Node n = list[i];
				int k = NextSig(list, i + 1);
				if (n.Kind == Kind.Word && k < list.Count && list[k].Kind == Kind.Group)
				{
					List<Node> repl = Function(n.Text.ToLowerInvariant(), list[k].Kids);
					if (repl != null)
					{
						res.AddRange(repl);
						i = k;
						continue;
					}
				}
				res.Add(n);
			}
			return res;
		}

		static List<Node> Function(string name, List<Node> kids)
		{
			if (name != "to_number" && name != "to_date" && name != "to_char")
				return null;
			List<List<Node>> args = Split(kids, ",");
			if (name == "to_number" && args.Count <= 2)
			{
				// the format (e.g. 'FM99') only says how the text looks
				List<Node> x = new List<Node>(args[0]);
				// TO_NUMBER becomes a cast to DOUBLE, a binary float, whereas Oracle returns a
				// decimal NUMBER. Any format argument is dropped here, while Oracle parses the
				// text by it.
				x.AddRange(Text(" AS DOUBLE"));
				return Call("CAST", x);
			}
			string fmt = args.Count == 2 ? Literal(args[1]) : null;
			if (name == "to_date" && args.Count == 1)
			{
				List<Node> x = new List<Node>(args[0]);
				x.AddRange(Text(" AS DATE"));
				return Call("CAST", x);
			}
			if (name == "to_date" && fmt != null)
				return Call("STR_TO_DATE", args[0], Text(Quote(DateFormat(fmt))));
			if (name == "to_char" && fmt != null)
			{
				Match m = Regex.Match(fmt, "^(FM)?([09]+)$", RegexOptions.IgnoreCase);
				if (!m.Success)
					return null;
				// Oracle: digits padded to the format's width, plus a place for the sign unless FM
				string width = m.Groups[2].Value.Length.ToString();
				string pad = m.Groups[2].Value[0] == '0' ? "'0'" : "' '";
				// LPAD cuts text longer than the width, so TO_CHAR(123, '00') gives '12' here
				// where Oracle gives '###'. A negative value keeps its sign ahead of the padding,
				// so TO_CHAR(-5, 'FM00') gives '-5' where Oracle gives '-05'.
				List<Node> num = Call("LPAD", Call("ROUND", args[0]), Text(width), Text(pad));
				if (m.Groups[1].Success)
					return num;
				return Call("LPAD", num, Text((m.Groups[2].Value.Length + 1).ToString()), Text("' '"));
			}
			return null;
		}

		static string Literal(List<Node> arg)
		{
			List<Node> t = Trim(arg);
			if (t.Count != 1 || t[0].Kind != Kind.Str)
				return null;
			return t[0].Text.Substring(1, t[0].Text.Length - 2).Replace("''", "'");
		}

		static string Quote(string s)
		{
			return "'" + s.Replace("'", "''") + "'";
		}

		/// <summary>
		/// Parts are tried in this order at each position, so MONTH matches MON and leaves TH as
		/// literal text, giving %bTH, while Oracle reads MONTH as the full month name. Parts not
		/// listed here, such as DY or RR, are copied as written.
		/// </summary>
		static readonly string[][] DateParts = {
			new[] { "YYYY", "%Y" }, new[] { "HH24", "%H" }, new[] { "HH12", "%h" }, new[] { "MON", "%b" },
			new[] { "YY", "%y" }, new[] { "MM", "%m" }, new[] { "DD", "%d" }, new[] { "HH", "%h" },
			new[] { "MI", "%i" }, new[] { "SS", "%s" }, new[] { "AM", "%p" }, new[] { "PM", "%p" } };

		static string DateFormat(string fmt)
		{
			StringBuilder sb = new StringBuilder();
			int i = 0;
			while (i < fmt.Length)
			{
				string hit = null;
				foreach (string[] p in DateParts)
				{
					if (string.Compare(fmt, i, p[0], 0, p[0].Length, StringComparison.OrdinalIgnoreCase) == 0)
					{
						hit = p[1];
						i += p[0].Length;
						break;
					}
				}
				if (hit == null)
				{
					hit = fmt[i] == '%' ? "%%" : fmt[i].ToString();
					i++;
				}
				sb.Append(hit);
			}
			return sb.ToString();
		}

		// DELETE t WHERE -> DELETE FROM t WHERE
		static void FixDelete(List<Node> list)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (!list[i].Is("delete"))
					continue;
				int k = NextSig(list, i + 1);
				if (k < list.Count && list[k].Kind == Kind.Word && !list[k].Is("from"))
					list[i] = Word(list[i].Text + " FROM");
			}
		}

		// ---- (+) outer joins ----

		static bool HasOuter(List<Node> list)
		{
			foreach (Node n in list)
				if (n.Kind == Kind.Outer || (n.Kind == Kind.Group && HasOuter(n.Kids)))
					return true;
			return false;
		}

		static readonly string[] SetOps = { "union", "intersect", "minus", "except" };
		static readonly string[] ClauseEnds = { "where", "group", "order", "having", "connect", "start", "for", "union", "intersect", "minus", "except" };

		static bool IsAny(Node n, string[] words)
		{
			foreach (string w in words)
				if (n.Is(w))
					return true;
			return false;
		}

		// each branch of a UNION is a query block of its own
		static List<Node> OuterJoins(List<Node> list)
		{
			List<Node> res = new List<Node>();
			List<Node> block = new List<Node>();
			foreach (Node n in list)
			{
				if (IsAny(n, SetOps))
				{
					res.AddRange(OuterJoinBlock(block));
					block = new List<Node>();
					res.Add(n);
				}
				else
					block.Add(n);
			}
			res.AddRange(OuterJoinBlock(block));
			return res;
		}

		sealed class FromItem
		{
			public List<Node> Nodes;
			public string Alias;
			public List<List<Node>> Conds = new List<List<Node>>();
			public HashSet<string> Parents = new HashSet<string>();
		}

		static List<Node> OuterJoinBlock(List<Node> block)
		{
			if (!HasOuter(block))
				return block;
			int from = block.FindIndex(n => n.Is("from"));
			if (from < 0)
				return block;
			int fromEnd = block.FindIndex(from + 1, n => IsAny(n, ClauseEnds));
			if (fromEnd < 0)
				fromEnd = block.Count;
			if (fromEnd == block.Count || !block[fromEnd].Is("where"))
				return block;
			int whereEnd = block.FindIndex(fromEnd + 1, n => IsAny(n, ClauseEnds) && !n.Is("where"));
			if (whereEnd < 0)
				whereEnd = block.Count;

			// the FROM list
			List<FromItem> items = new List<FromItem>();
			Dictionary<string, FromItem> byAlias = new Dictionary<string, FromItem>();
			foreach (List<Node> part in Split(block.GetRange(from + 1, fromEnd - from - 1), ","))
			{
				List<Node> t = Trim(part);
				if (t.Count == 0 || t.Exists(n => n.Is("join")))
					return block;
				Node last = t[t.Count - 1];
				if (last.Kind != Kind.Word)
					return block;
				FromItem item = new FromItem();
				item.Nodes = t;
				item.Alias = last.Text.Trim('"').ToLowerInvariant();
				if (byAlias.ContainsKey(item.Alias))
					return block;
				byAlias[item.Alias] = item;
				items.Add(item);
			}

			// the WHERE conditions, split at AND
			List<List<Node>> conds = new List<List<Node>>();
			List<Node> cur = new List<Node>();
			bool between = false;
			for (int i = fromEnd + 1; i < whereEnd; i++)
			{
				Node n = block[i];
				if (n.Is("or"))
					return block;
				if (n.Is("between"))
					between = true;
				if (n.Is("and") && !between)
				{
					conds.Add(Trim(cur));
					cur = new List<Node>();
					continue;
				}
				if (n.Is("and"))
					between = false;
				cur.Add(n);
			}
			conds.Add(Trim(cur));

			List<List<Node>> rest = new List<List<Node>>();
			HashSet<string> outer = new HashSet<string>();
			foreach (List<Node> c in conds)
			{
				HashSet<string> marked = new HashSet<string>();
				HashSet<string> refs = new HashSet<string>();
				List<Node> stripped = Strip(c, marked, refs);
				if (stripped == null || marked.Count > 1)
					return block;
				if (marked.Count == 0)
				{
					rest.Add(c);
					continue;
				}
				string alias = null;
				foreach (string a in marked)
					alias = a;
				FromItem item;
				if (!byAlias.TryGetValue(alias, out item))
					return block;
				item.Conds.Add(stripped);
				foreach (string r in refs)
					if (r != alias && byAlias.ContainsKey(r))
						item.Parents.Add(r);
				outer.Add(alias);
			}

			// inner tables first, then each outer-joined table after the tables its conditions name
			List<Node> res = block.GetRange(0, from + 1);
			res.Add(new Node(Kind.Ws, " "));
			HashSet<string> done = new HashSet<string>();
			foreach (FromItem item in items)
			{
				if (outer.Contains(item.Alias))
					continue;
				if (done.Count > 0)
					res.Add(Word(" CROSS JOIN "));
				res.AddRange(item.Nodes);
				done.Add(item.Alias);
			}
			if (done.Count == 0)
				return block;
			while (done.Count < items.Count)
			{
				FromItem next = items.Find(it => !done.Contains(it.Alias) && done.IsSupersetOf(it.Parents));
				if (next == null)
					return block;
				res.Add(Word(" LEFT JOIN "));
				res.AddRange(next.Nodes);
				res.Add(Word(" ON "));
				for (int i = 0; i < next.Conds.Count; i++)
				{
					if (i > 0)
						res.Add(Word(" AND "));
					res.AddRange(next.Conds[i]);
				}
				done.Add(next.Alias);
			}
			if (rest.Count > 0)
			{
				res.Add(Word(" WHERE "));
				for (int i = 0; i < rest.Count; i++)
				{
					if (i > 0)
						res.Add(Word(" AND "));
					res.AddRange(rest[i]);
				}
			}
			res.Add(new Node(Kind.Ws, " "));
			res.AddRange(block.GetRange(whereEnd, block.Count - whereEnd));
			return res;
		}

		// copy of a condition without (+); marked gets the aliases carrying (+), refs every alias named as alias.column
		static List<Node> Strip(List<Node> list, HashSet<string> marked, HashSet<string> refs)
		{
			List<Node> res = new List<Node>();
			for (int i = 0; i < list.Count; i++)
			{
				Node n = list[i];
				if (n.Kind == Kind.Group)
				{
					Node g = new Node(Kind.Group, "");
					g.Kids = Strip(n.Kids, marked, refs);
					if (g.Kids == null)
						return null;
					res.Add(g);
					continue;
				}
				if (n.Kind == Kind.Word && i + 2 < list.Count && list[i + 1].Kind == Kind.Punct && list[i + 1].Text == "." && list[i + 2].Kind == Kind.Word)
					refs.Add(n.Text.Trim('"').ToLowerInvariant());
				if (n.Kind == Kind.Outer)
				{
					int col = PrevSig(list, i - 1);
					if (col < 2 || list[col].Kind != Kind.Word || list[col - 1].Text != "." || list[col - 2].Kind != Kind.Word)
						return null;
					marked.Add(list[col - 2].Text.Trim('"').ToLowerInvariant());
					continue;
				}
				res.Add(n);
			}
			return res;
		}
	}
}
