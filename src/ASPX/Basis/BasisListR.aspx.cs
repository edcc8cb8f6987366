/*
 * Lists the pages of one edition so the user can pick which ones to build. Page_Load opens a
 * single Oracle connection and reads five keys from the request. It then runs LoadInitialData,
 * which fills the media name and the highest page number. LoadData is public and hands back an
 * open reader over the page rows. Every query goes through the shared m_sqlCmd, and Page_Unload
 * closes the connection, so LoadData works only between Load and Unload.
 */
using System;
using System.Data.OracleClient;

namespace PELMERIO
{
	/// <summary>
	/// BasisListR 台紙作成：版の面一覧（右）。チェックした面を BasisBuildJob へ送る。
	/// </summary>
	public class BasisListR : System.Web.UI.Page
	{
		/// <summary>
		/// One connection and one command serve every query of a request, and each query overwrites
		/// CommandText and the parameters before it runs.
		/// </summary>
		OracleConnection		m_sqlConn;
		OracleCommand			m_sqlCmd;
		/// <summary>
		/// Holds the most recent reader, and LoadData returns it still open, so the caller must
		/// read it to the end before anything else reuses the field.
		/// </summary>
		OracleDataReader		m_sqlDR;
		/// <summary>
		/// Request[...] gives null for a missing key, and AddParameter binds that as DBNull, so the
		/// queries then match no row.
		/// </summary>
		public string		m_strNewsID;
		public string		m_strMediaID;
		public string		m_strNewsDate;
		public string		m_strSectionID;
		public string		m_strEditionID;
		public string		m_strMediaName;
		/// <summary>
		/// This is the largest PageID of process 'A', not a count of pages: pages '01', '02' and
		/// '04' give 4, and an edition without pages gives 0.
		/// </summary>
		public int			m_nPageCount;

		/// <summary>
		/// Page_Load()
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Db Connection open
			m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			// QueryString の取得
			m_strNewsID = Request["NewsID"];
			m_strMediaID = Request["MediaID"];
			m_strNewsDate = Request["NewsDate"];
			m_strSectionID = Request["SectionID"];
			m_strEditionID = Request["EditionID"];

			LoadInitialData();
		}

		/// <summary>
		/// パラメータの追加
		/// </summary>
		private static void AddParameter(OracleCommand cmd, string strName, string strValue)
		{
			// Binds by name as VarChar, so ':NewsID' in the SQL text takes the value of "NewsID".
			// A null value goes out as DBNull, and "= NULL" never matches.
			OracleParameter param = cmd.Parameters.Add(strName, OracleType.VarChar);
			param.Value = (strValue == null) ? (object)DBNull.Value : strValue;
		}

		private void AddKeyParameters()
		{
			// The command is shared, so without Clear the previous query's parameters would stay
			// and names would be bound twice.
			m_sqlCmd.Parameters.Clear();
			AddParameter(m_sqlCmd, "NewsID", m_strNewsID);
			AddParameter(m_sqlCmd, "MediaID", m_strMediaID);
			AddParameter(m_sqlCmd, "NewsDate", m_strNewsDate);
			AddParameter(m_sqlCmd, "SectionID", m_strSectionID);
			AddParameter(m_sqlCmd, "EditionID", m_strEditionID);
		}

		/// <summary>
		/// LoadInitialData() 媒体名と版の総ページ数（最終ページID）
		/// </summary>
		private void LoadInitialData()
		{
			string		strSQL;

			strSQL = "select nvl(MediaName,' ') as MediaName "
					+ " from mMedia "
					+ " where NewsID=:NewsID"
					+ " and MediaID=:MediaID ";
			m_sqlCmd.CommandText = strSQL;
			// Only the two media keys are bound, because this query compares no other column.
			m_sqlCmd.Parameters.Clear();
			AddParameter(m_sqlCmd, "NewsID", m_strNewsID);
			AddParameter(m_sqlCmd, "MediaID", m_strMediaID);
			m_sqlDR = m_sqlCmd.ExecuteReader();
			// With no row, m_strMediaName stays null and the page goes on with an error message in
			// Session. A stored null name comes back as ' ' through nvl and trims to "".
			if (m_sqlDR.Read())
				m_strMediaName = ((string)m_sqlDR["MediaName"]).Trim();
			else
				Session["ErrorMessage"] = "媒体名情報を取得できませんでした｡";
			// The reader is closed before the next ExecuteReader runs on the same command.
			m_sqlDR.Close();

			strSQL = "select nvl(max(PageID),0) as MaxPageID "
					+ " from tPages where NewsID=:NewsID"
					+ "  and MediaID=:MediaID"
					+ "  and NewsDate=:NewsDate"
					+ "  and SectionID=:SectionID"
					+ "  and EditionID=:EditionID"
					+ "  and ProcessID='A' ";
			m_sqlCmd.CommandText = strSQL;
			AddKeyParameters();
			m_sqlDR = m_sqlCmd.ExecuteReader();
			if (m_sqlDR.Read())
				m_nPageCount = Convert.ToInt32(m_sqlDR["MaxPageID"].ToString());
			m_sqlDR.Close();
		}

		/// <summary>
		/// LoadData() 版の面（ページ×工程）。他工程を共用する面（面名なし）は共用先の面で作成されるので除く。
		/// </summary>
		public OracleDataReader LoadData()
		{
			string strSQL;

			// The left joins keep a page even when its genre or style is missing, and nvl swaps
			// the nulls for '000', ' ', 0 and '0'. The ordering keeps each page's processes
			// together.
			strSQL = "select t1.PageID as PageID, t1.ProcessID as ProcessID, "
					+ " nvl(t1.GenreID,'000') as GenreID, nvl(g.GenreName,' ') as GenreName, "
					+ " nvl(t1.StyleID,' ') as StyleID, nvl(s.StyleName,' ') as StyleName, "
					+ " nvl(t1.AdvertHeight,0) as AdvertHeight, nvl(t1.BuildBasis,'0') as BuildBasis "
					+ " from tPages t1 "
					+ " left join mGenre g on g.NewsID=t1.NewsID and g.MediaID=t1.MediaID and g.GenreID=t1.GenreID "
					+ " left join mStyle s on s.NewsID=t1.NewsID and s.MediaID=t1.MediaID and s.StyleID=t1.StyleID "
					+ " where t1.NewsID=:NewsID"
					+ " and t1.MediaID=:MediaID"
					+ " and t1.NewsDate=:NewsDate"
					+ " and t1.SectionID=:SectionID"
					+ " and t1.EditionID=:EditionID"
					+ " and not (t1.ReferProcessID is not null and nvl(t1.GenreID,'000')='000') "
					+ " order by t1.PageID, t1.ProcessID ";
			m_sqlCmd.CommandText = strSQL;
			AddKeyParameters();
			m_sqlDR = m_sqlCmd.ExecuteReader();

			// The reader is not closed here; the caller closes it.
			return m_sqlDR;
		}

		/// <summary>
		/// Page_Unload()
		/// </summary>
		private void Page_Unload(object sender, System.EventArgs e)
		{
			// Db Connection close
			m_sqlConn.Close();
		}

		#region Web フォーム デザイナで生成されたコード 
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: この呼び出しは、ASP.NET Web フォーム デザイナで必要です。
			//
			InitializeComponent();
			// InitializeComponent has to run first so that Page_Load and Page_Unload are attached
			// before the load events fire.
			base.OnInit(e);
		}
		
		/// <summary>
		/// 設計サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Unload += new System.EventHandler(this.Page_Unload);
		}
		#endregion
	}
}
