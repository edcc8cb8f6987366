/*
 * Loads what the page list of one schedule entry needs. Page_Load reads the key from the request
 * and requires a session user. LoadData then fills the media name, process count and switch-genre
 * list, the fixed flag and send status of the tSchedule row, and whether the user may fix built
 * pages. GetGenreName and ReadGenreInfo are public lookups that reuse the shared command and
 * connection, so they work only between Page_Load and Page_Unload.
 */
using System;
using System.Data.OracleClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PELMERIO
{
	/// <summary>
	/// Summary description for PageListL.
	/// </summary>
	public class PageListL : System.Web.UI.Page
	{
		private OracleConnection			m_sqlConn;
		private OracleCommand				m_sqlCmd;
		private OracleDataReader			m_sqlDR;

		public  string					m_strNewsID;
		public  string					m_strMediaID;
		public  string					m_strMediaName;
		public  string					m_strNewsDate;
		/// <summary>
		/// Parsed from NewsDate in Page_Load; a date that cannot be parsed throws there.
		/// </summary>
		public  System.DateTime			m_dtNewsDate;
		public  string					m_strSectionID;
		public  string					m_strEditionID;
		public  string					m_strSeriesID;
		public  string					m_strDateType;
		public  string					m_strDateBegin;
		public  string					m_strDateEnd;
		public  string					m_strUserID;
		/// <summary>
		/// Stays null, and m_bFixedMark stays false, when no tSchedule row exists for the key.
		/// </summary>
		public	string					m_strSendStatus;
		public	bool							m_bFixedMark = false;
		/// <summary>
		/// True only when the user's CanFixBuildedPage flag is '1'.
		/// </summary>
		public	bool							m_bCanFix = false;
		public	string					m_strSwitchGenreList;
		/// <summary>
		/// Taken from mMedia.ProcessCount, and 0 when the column is null.
		/// </summary>
		public	int							m_nProcessCount;
		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			m_strNewsID						= Request["NewsID"];
			m_strMediaID					= Request["MediaID"];
			m_strDateType					= Request["DateType"];
			m_strDateBegin				= Request["DateBegin"];
			m_strDateEnd					= Request["DateEnd"];
			m_strNewsDate					= Request["NewsDate"];
			m_dtNewsDate					= Convert.ToDateTime(m_strNewsDate);
			m_strSectionID				= Request["SectionID"];
			m_strEditionID				= Request["EditionID"];
			m_strSeriesID					= Request["SeriesID"];

			m_strUserID						= (string)Session["UserID"];
			if(m_strUserID == null || m_strUserID.Trim() == "")
				Response.Redirect("SessionTimeout.htm");
			// Trim is reached only for a non-blank ID, because Redirect ends the response.
			m_strUserID = m_strUserID.Trim();

			LoadData();
		}

		private void LoadData()
		{
			string	strSqlStmt;
			strSqlStmt	=	"select MediaName,MediaID, nvl(ProcessCount,0) as ProcessCount,nvl(SwitchGenreList,'') as SwitchGenreList from mMedia " + 
										"where NewsID= :pNewsID " +
										"and MediaID= :pMediaID " ;
			m_sqlCmd.CommandText	= strSqlStmt;
			m_sqlCmd.Parameters.Clear();
			AddParameter("pNewsID", m_strNewsID);
			AddParameter("pMediaID", m_strMediaID);
			m_sqlDR = m_sqlCmd.ExecuteReader();
			// A missing media row writes an error message and ends the response, so the queries
			// below run only when the media exists.
			if(m_sqlDR.Read())
			{
				m_strMediaName				= m_sqlDR["MediaName"].ToString();
				m_nProcessCount				= Convert.ToInt32(m_sqlDR["ProcessCount"].ToString());
				m_strSwitchGenreList		= m_sqlDR["SwitchGenreList"].ToString().Trim();
			}
			else
			{
				Response.Write("<font color='red'><b>媒体情報を取得できません</b></font>");
				Response.End();
			}
			m_sqlDR.Close();

			// decode maps FixedID '1' to "true" and anything else, including null, to "false", so
			// Boolean.Parse always receives one of those two strings.
			strSqlStmt	= "select decode(nvl(FixedID,'0'),'1','true','false') FixedID, nvl(SendStatus,' ')  SendStatus " +
								  	" from tSchedule " +
										" where NewsID = :pNewsID " +
										"  and MediaID = :pMediaID " +
										"  and NewsDate = :pNewsDate " +
										"  and SectionID = :pSectionID " +
										"  and EditionID = :pEditionID ";
			m_sqlCmd.CommandText		= strSqlStmt;
			m_sqlCmd.Parameters.Clear();
			AddParameter("pNewsID", m_strNewsID);
			AddParameter("pMediaID", m_strMediaID);
			AddParameter("pNewsDate", m_strNewsDate);
			AddParameter("pSectionID", m_strSectionID);
			AddParameter("pEditionID", m_strEditionID);
			m_sqlDR		= m_sqlCmd.ExecuteReader();
			if(m_sqlDR.Read())
			{
				m_bFixedMark						= Boolean.Parse((string)m_sqlDR["FixedID"]);
				m_strSendStatus					= (string)m_sqlDR["SendStatus"];
			}
			m_sqlDR.Close();

			m_sqlCmd.CommandText		= "select decode(nvl(CanFixBuildedPage,'0'),'1','true','false') CanFixBuildedPage " +
																"  from mUsers where UserID = :pUserID ";
			m_sqlCmd.Parameters.Clear();
			AddParameter("pUserID", m_strUserID);
			m_sqlDR		= m_sqlCmd.ExecuteReader();
			if(m_sqlDR.Read())
				m_bCanFix								= Boolean.Parse((string)m_sqlDR["CanFixBuildedPage"]);
			m_sqlDR.Close();

		}

		private void AddParameter(string p_strName, object p_objValue)
		{
			object	objValue	= p_objValue;
			if(objValue == null)
				objValue	= DBNull.Value;
			m_sqlCmd.Parameters.Add(new OracleParameter(p_strName, objValue));
		}

		private void Page_Unload(object sender, System.EventArgs e)
		{
		  m_sqlConn.Close();
	  }

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Unload += new System.EventHandler(this.Page_Unload);
		}
		#endregion

		/// <summary>
		/// Returns the genre name for an ID in this news and media, or an empty string when none
		/// matches. It replaces m_sqlDR with its own reader and closes it.
		/// </summary>
		public string GetGenreName(string p_strGenreID)
		{
			string	strSqlStmt;
			string	strGenreName;
			strSqlStmt	= "select GenreName " +
										" from mGenre " +
										" where NewsID= :pNewsID " +
										" and MediaID= :pMediaID " +
										" and GenreID= :pGenreID ";
			m_sqlCmd.CommandText	= strSqlStmt;
			m_sqlCmd.Parameters.Clear();
			AddParameter("pNewsID", m_strNewsID);
			AddParameter("pMediaID", m_strMediaID);
			AddParameter("pGenreID", p_strGenreID);
			m_sqlDR	= m_sqlCmd.ExecuteReader();
			strGenreName				= "";
			if(m_sqlDR.Read())
			  strGenreName						= m_sqlDR["GenreName"].ToString();
			m_sqlDR.Close();

			return strGenreName;
		}

		/// <summary>
		/// Returns an open reader over the pages of this key whose genre matches. A page without
		/// ReferProcessID matches by its own genre. A referring page matches by the genre of the
		/// same page in the referenced process, and that genre's name is returned. Rows are ordered
		/// by ProcessID, and the caller owns the reader and must close it.
		/// </summary>
		public OracleDataReader ReadGenreInfo(string p_strGenreID)
		{
			string								strSqlStmt;
			OracleDataReader			sqlDR;

			strSqlStmt							= "SELECT tp1.ProcessID,nvl2(ltrim(tp1.referprocessid),mg2.GENRENAME,mg1.GENRENAME) AS GenreName, tp1.PAGEID as PageID "+
																	" FROM TPAGES  tp1 "+
																	" LEFT JOIN MGENRE  mg1 ON tp1.NEWSID = mg1.NEWSID AND tp1.MEDIAID = mg1.MEDIAID AND tp1.GENREID = mg1.GENREID"+
																	"	LEFT JOIN TPAGES  tp2 ON tp1.NEWSID = tp2.NEWSID AND tp1.MEDIAID = tp2.MEDIAID AND tp1.NEWSDATE = tp2.NEWSDATE AND tp1.SECTIONID = tp2.SECTIONID AND tp1.EDITIONID = tp2.EDITIONID AND tp1.PAGEID = tp2.PAGEID AND tp1.REFERPROCESSID = tp2.PROCESSID "+
																	" LEFT JOIN MGENRE  mg2 ON tp2.NEWSID = mg2.NEWSID AND tp2.MEDIAID = mg2.MEDIAID AND tp2.GENREID = mg2.GENREID "+
																	" WHERE  tp1.NEWSID= :pNewsID "+
																	"	AND tp1.MEDIAID= :pMediaID "+
																	"	AND tp1.SECTIONID= :pSectionID "+
																	"	AND tp1.EDITIONID= :pEditionID "+
																	"	and tp1.NEWSDATE= :pNewsDate "+
																	"	and (  (tp1.REFERPROCESSID Is Null AND tp1.GENREID= :pGenreID) OR (tp1.REFERPROCESSID Is Not Null AND tp2.GENREID= :pGenreID)	) ORDER BY tp1.PROCESSID ";													
			m_sqlCmd.CommandText		= strSqlStmt;
			m_sqlCmd.Parameters.Clear();
			AddParameter("pNewsID", m_strNewsID);
			AddParameter("pMediaID", m_strMediaID);
			AddParameter("pSectionID", m_strSectionID);
			AddParameter("pEditionID", m_strEditionID);
			AddParameter("pNewsDate", m_strNewsDate);
			AddParameter("pGenreID", p_strGenreID);
			sqlDR										= m_sqlCmd.ExecuteReader();
			return sqlDR;
		}
	}
}
