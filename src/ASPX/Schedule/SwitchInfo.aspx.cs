/*
 * Reads the media row and the pages of one news date, section and edition, named by the NID, MID,
 * NDT, SID and EID request values. Page_Load opens a connection and one command, then loads the
 * media name, process count and switch genre list. When no media row exists, it stops the response
 * with an error message. GetGenreName and ReadGenreInfo reuse the same command and connection for
 * per-genre lookups after loading.
 */
namespace PELMERIO
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OracleClient;

	/// <summary>
	/// SwitchInfo の概要の説明です。
	/// </summary>
	public class SwitchInfo : System.Web.UI.Page
	{
		#region メンバー変数
		// データベースアクセスオブジェクト
		private OracleConnection	m_sqlConn;
		private OracleCommand		m_sqlCmd;
		private OracleDataReader	m_sqlDR;
		#endregion

		#region メンバー変数
		public string	m_strNewsID;
		public string	m_strMediaID;
		public string	m_strEditDate;
		public string	m_strSectionID;
		public string	m_strEditionID;

		public string	m_strMediaName;
		public string	m_strSwitchGenreList;
		public int		m_nProcessCount;
		#endregion

		#region ページ
		/// <summary>
		/// ページロード
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// データベース接続
			m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			// 初期化
			m_strNewsID		= Request["NID"];
			m_strMediaID	= Request["MID"];
			m_strEditDate	= Request["NDT"];
			m_strSectionID	= Request["SID"];
			m_strEditionID	= Request["EID"];

			// 媒体情報取得
			string	strSQL	= "select MediaName,MediaID, nvl(ProcessCount,0) as ProcessCount,nvl(SwitchGenreList,'') as SwitchGenreList from mMedia "
							+ "where NewsID=:NewsID "
							+ "and MediaID=:MediaID ";
			m_sqlCmd.CommandText	= strSQL;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsID", (object)m_strNewsID ?? DBNull.Value));
			m_sqlCmd.Parameters.Add(new OracleParameter("MediaID", (object)m_strMediaID ?? DBNull.Value));
			m_sqlDR		= m_sqlCmd.ExecuteReader();
			if (m_sqlDR.Read())
			{
				// ToString turns a null MediaName or SwitchGenreList into an empty string, and nvl
				// returns a missing ProcessCount as 0.
				m_strMediaName			= m_sqlDR["MediaName"].ToString();
				//  媒体プロセス数
				m_nProcessCount			= Convert.ToInt32((m_sqlDR["ProcessCount"].ToString()));
				m_strSwitchGenreList	= m_sqlDR["SwitchGenreList"].ToString().Trim();
			}
			else
			{
				Response.Write("<font color='red'><b>媒体情報を取得できません</b></font>");
				// Response.End ends the request here, so no page content follows the error text.
				Response.End();
			}
			m_sqlDR.Close();
		}
		/// <summary>
		/// ページアンロード
		/// </summary>
		private void Page_Unload(object sender, System.EventArgs e)
		{
			// データベースクローズ
			m_sqlConn.Close();

		}
		#endregion

		#region Windows フォーム デザイナで生成されたコード 

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN : この呼び出しは、ASP.NET Web フォーム デザイナで必要です。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load   += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region ユーザー定義関数
		/// <summary>
		/// Looks up one genre name for the page's NewsID and MediaID, returning an empty string
		/// when no such genre row exists.
		/// </summary>
		public string GetGenreName(string p_strGenreID)
		{
			// ジャンル名
			string	strSQL	= "select GenreName "
							+ "from mGenre "
							+ "where NewsID=:NewsID "
							+ " and MediaID=:MediaID "
							+ " and GenreID=:GenreID ";

			m_sqlCmd.CommandText	= strSQL;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsID", (object)m_strNewsID ?? DBNull.Value));
			m_sqlCmd.Parameters.Add(new OracleParameter("MediaID", (object)m_strMediaID ?? DBNull.Value));
			m_sqlCmd.Parameters.Add(new OracleParameter("GenreID", (object)p_strGenreID ?? DBNull.Value));
			m_sqlDR					= m_sqlCmd.ExecuteReader();
			string	strGenreName	= "";
			if (m_sqlDR.Read())
			{
				strGenreName	= m_sqlDR["GenreName"].ToString();
			}
			m_sqlDR.Close();
			return strGenreName;
		}

		/// <summary>
		/// Returns the pages of the chosen date, section and edition whose genre matches, ordered
		/// by ProcessID. A page whose ReferProcessID is set is filtered by the genre of the page it
		/// refers to, meaning the same PageID under that process; other pages use their own
		/// GenreID. The reader is returned open and belongs to the caller, who must close it.
		/// </summary>
		public OracleDataReader ReadGenreInfo(string p_strGenreID)
		{
			string strSQL;
			// nvl2 over ltrim takes the referred page's genre name when ReferProcessID holds
			// anything but blanks, else the page's own.
			strSQL = "SELECT tp1.ProcessID,nvl2(ltrim(tp1.referprocessid),mg2.GENRENAME,mg1.GENRENAME) AS GenreName, tp1.PAGEID as PageID ";
			strSQL += "FROM TPAGES  tp1 ";
			strSQL += "LEFT JOIN MGENRE  mg1 ON tp1.NEWSID = mg1.NEWSID AND tp1.MEDIAID = mg1.MEDIAID AND tp1.GENREID = mg1.GENREID";
			strSQL += "\tLEFT JOIN TPAGES  tp2 ON tp1.NEWSID = tp2.NEWSID AND tp1.MEDIAID = tp2.MEDIAID AND tp1.NEWSDATE = tp2.NEWSDATE AND tp1.SECTIONID = tp2.SECTIONID AND tp1.EDITIONID = tp2.EDITIONID AND tp1.PAGEID = tp2.PAGEID AND tp1.REFERPROCESSID = tp2.PROCESSID ";
			strSQL += "LEFT JOIN MGENRE  mg2 ON tp2.NEWSID = mg2.NEWSID AND tp2.MEDIAID = mg2.MEDIAID AND tp2.GENREID = mg2.GENREID ";
			strSQL += "WHERE ";
			strSQL += " tp1.NEWSID=:NewsID ";
			strSQL += "AND tp1.MEDIAID=:MediaID ";
			strSQL += "AND tp1.SECTIONID=:SectionID ";
			strSQL += "AND tp1.EDITIONID=:EditionID ";
			strSQL += "and tp1.NEWSDATE=:EditDate ";
			// The genre is bound twice because the text names two placeholders, one per branch.
			strSQL += "and (  (tp1.REFERPROCESSID Is Null AND tp1.GENREID=:GenreID1) OR (tp1.REFERPROCESSID Is Not Null AND tp2.GENREID=:GenreID2)	) ";
			strSQL += "ORDER BY tp1.PROCESSID ";

			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsID", (object)m_strNewsID ?? DBNull.Value));
			m_sqlCmd.Parameters.Add(new OracleParameter("MediaID", (object)m_strMediaID ?? DBNull.Value));
			m_sqlCmd.Parameters.Add(new OracleParameter("SectionID", (object)m_strSectionID ?? DBNull.Value));
			m_sqlCmd.Parameters.Add(new OracleParameter("EditionID", (object)m_strEditionID ?? DBNull.Value));
			m_sqlCmd.Parameters.Add(new OracleParameter("EditDate", (object)m_strEditDate ?? DBNull.Value));
			m_sqlCmd.Parameters.Add(new OracleParameter("GenreID1", (object)p_strGenreID ?? DBNull.Value));
			m_sqlCmd.Parameters.Add(new OracleParameter("GenreID2", (object)p_strGenreID ?? DBNull.Value));

			OracleDataReader	rDataReader	= null;
			rDataReader	= m_sqlCmd.ExecuteReader();
			return rDataReader;
		}
		#endregion
	}
}
