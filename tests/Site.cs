/*
 * Drives the running web site and its MySQL database for the tests. A Site instance is one HTTP
 * client with its own cookie container and with redirects turned off. After a login post, later
 * Get and Post calls carry the session, and each records the status and Location of the raw
 * response. Static helpers open a fresh connection per call and bind arguments positionally as
 * @p0, @p1 and so on. CopyMedia, SystemInfo and Written build on Rows and Scalar to seed media and
 * to find the files a job writes, which Clean deletes. Parallel test runs are turned off for the
 * assembly because the tests share this one site and database.
 */
using System.Net;
using System.Text;
using MySqlConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PELMERIO.Tests
{
	// A browser's view of the started site: one cookie jar (the ASP.NET session) per instance.
	public class Site
	{
		/// <summary>
		/// Relative paths passed to Get and Post resolve against this base, so it needs its
		/// trailing slash; without it, Uri resolution would replace the last segment instead of
		/// appending to it.
		/// </summary>
		public static readonly string Root = Environment.GetEnvironmentVariable("PELMERIO_URL") ?? "http://127.0.0.1:8080/ASPX/";
		public const string Db = "Server=127.0.0.1;Port=3306;Database=pelmerio;User ID=pelmerio;Password=pelmerio;AllowUserVariables=true";

		readonly HttpClient m_client;
		/// <summary>
		/// Status and Location describe only the latest response and are overwritten by each Send;
		/// Location is null when the response has no such header.
		/// </summary>
		public HttpStatusCode Status;
		public string Location;

		public Site()
		{
			// With automatic redirects off, a redirect comes back to the caller as a status and
			// Location, for example the redirect after a refused login. The container keeps the
			// session cookie between requests.
			var handler = new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false };
			m_client = new HttpClient(handler) { BaseAddress = new Uri(Root), Timeout = TimeSpan.FromMinutes(3) };
		}

		// a site logged in as the seeded user, or as another
		public static Site Admin() => Login("admin", "admin");

		/// <summary>
		/// The site is returned whatever the login outcome; callers check Status, Location or the
		/// body themselves.
		/// </summary>
		public static Site Login(string user, string password)
		{
			var site = new Site();
			site.Post("MainMenu.aspx", "UserID", user, "Password", password);
			return site;
		}

		public string Get(string url) => Send(new HttpRequestMessage(HttpMethod.Get, url));

		// fields: name, value, name, value ...
		public string Post(string url, params string[] fields)
		{
			var pairs = new List<KeyValuePair<string, string>>();
			// Fields are read in name/value pairs, and an odd trailing name is dropped. For
			// example, five fields give the pairs (0,1) and (2,3), and fields[4] is never sent.
			for (int i = 0; i + 1 < fields.Length; i += 2)
				pairs.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
			return Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(pairs) });
		}

		string Send(HttpRequestMessage request)
		{
			// The request is sent synchronously and the body is read by blocking on Result, so
			// helpers and tests stay sequential.
			var response = m_client.Send(request);
			Status = response.StatusCode;
			Location = response.Headers.Location?.ToString();
			string body = response.Content.ReadAsStringAsync().Result;
			// Only status 500 throws; a 404 or a redirect returns its body normally, with Status
			// set.
			if (Status == HttpStatusCode.InternalServerError)
				throw new Exception(request.RequestUri + " failed:\n" + body);
			return body;
		}

		public static int Exec(string sql, params object[] args)
		{
			// Each helper opens and disposes its own connection, so no transaction or session
			// state spans two calls.
			using var conn = Open();
			using var cmd = Command(conn, sql, args);
			return cmd.ExecuteNonQuery();
		}

		public static object Scalar(string sql, params object[] args)
		{
			using var conn = Open();
			using var cmd = Command(conn, sql, args);
			return cmd.ExecuteScalar();
		}

		public static List<string[]> Rows(string sql, params object[] args)
		{
			var rows = new List<string[]>();
			using var conn = Open();
			using var cmd = Command(conn, sql, args);
			using var dr = cmd.ExecuteReader();
			while (dr.Read())
			{
				var row = new string[dr.FieldCount];
				for (int i = 0; i < row.Length; i++)
					row[i] = dr.IsDBNull(i) ? null : Convert.ToString(dr.GetValue(i)).Trim();
				rows.Add(row);
			}
			return rows;
		}

		// the seeded media '01' copied as mediaID named name; a test changes what it needs with an update
		public static void CopyMedia(string mediaID, string name)
		{
			// The table's column list is read from information_schema in ordinal order, leaving
			// out the two columns the insert sets, so the insert-select copies every other column
			// of media '01' unchanged, NewsID included.
			string cols = string.Join(",", Rows("select column_name from information_schema.columns where table_schema='pelmerio' " +
				"and table_name='mmedia' and column_name not in ('MediaID','MediaName') order by ordinal_position").Select(r => r[0]));
			Exec("insert into mMedia (MediaID,MediaName," + cols + ") select @p0,@p1," + cols + " from mMedia where NewsID='01' and MediaID='01'", mediaID, name);
		}

		// a folder or file path that mSystemInfo names
		public static string SystemInfo(string section, string entry) =>
			(string)Scalar("select ValueString from mSystemInfo where SectionName=@p0 and EntryName=@p1", section, entry);

		public static string ReadSjis(string path) =>
			File.ReadAllText(path, CodePagesEncodingProvider.Instance.GetEncoding(932));

		// the files that a job on media mid named name writes (triggers, batches, queue requests)
		public static List<string> Written(string mid, string name)
		{
			var files = new List<string>();
			string text = SystemInfo("SDIGIInfo", "EdiText"), batch = SystemInfo("SDIGIInfo", "EdiBatch");
			// The queue path is stored with a #ROOT# placeholder that is replaced by the
			// SystemRoot entry.
			string queue = SystemInfo("BatchJobInfo", "CommandQueuePath").Replace("#ROOT#", SystemInfo("PELMERIOInfo", "SystemRoot"));
			// A directory that does not exist is skipped, so Written returns an empty list when
			// none of the three exist.
			if (Directory.Exists(text))
				files.AddRange(Directory.GetDirectories(text, name + "_*").SelectMany(d => Directory.GetFiles(d)));
			if (Directory.Exists(batch))
				files.AddRange(Directory.GetFiles(batch, "basis_" + name + "_*"));
			if (Directory.Exists(queue))
				files.AddRange(Directory.GetFiles(queue).Where(f => ReadSjis(f).Contains("MediaID=" + mid)));
			return files;
		}

		public static void Clean(string mid, string name)
		{
			// Only files are deleted; the per-job subdirectories found under EdiText stay.
			foreach (string f in Written(mid, name))
				File.Delete(f);
		}

		static MySqlConnection Open()
		{
			var conn = new MySqlConnection(Db);
			conn.Open();
			return conn;
		}

		static MySqlCommand Command(MySqlConnection conn, string sql, object[] args)
		{
			var cmd = new MySqlCommand(sql, conn);
			for (int i = 0; i < args.Length; i++)
				cmd.Parameters.AddWithValue("@p" + i, args[i]);
			return cmd;
		}
	}
}
