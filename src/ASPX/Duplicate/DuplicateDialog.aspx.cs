/*
 * Builds the context for a dialog about one schedule entry. Page_Load reads the news, media,
 * region, section, edition and series keys and a news date from the request, and opens a
 * connection and command that GetMediaNameRegionName reuses. It then looks up the media and region
 * display names and loads every region of the same news and media into m_dtRegionMaster, taking
 * the series and date adjustments of the selected region. GetRegionMaster queries through its own
 * adapter, and Page_Unload closes the shared connection.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OracleClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PELMERIO.ASPX.Duplicate
{
	/// <summary>
	/// DuplicateDialog の概要の説明です｡
	/// </summary>
	public class DuplicateDialog : System.Web.UI.Page
	{
		/// <summary>
		/// Opened in Page_Load and closed in Page_Unload; the command and reader below run on it.
		/// </summary>
		private OracleConnection m_sqlConn;
		private OracleCommand m_sqlCmd;
		private OracleDataReader m_sqlDR;

		/// <summary>
		/// Set by GetMediaNameRegionName, or to fixed fallback text when no matching region and
		/// media row exists.
		/// </summary>
		public string m_strMediaName, m_strRegionName;

		public string m_strNewsID, m_strMediaID, m_strRegionID,
		m_strSectionID, m_strEditionID, m_strSeriesID;
		/// <summary>
		/// Both stay 0 when the selected region is not among the rows loaded by GetRegionMaster.
		/// </summary>
		public int m_intDateAdjust=0, m_intSeriesAdjust=0;
		public DateTime m_dtNewsDate;

		public DataTable m_dtRegionMaster;

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection(
				Constants.IDS_CONNECTION);
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;

			m_sqlConn.Open();
			// Trim is called on each value directly, so all seven request parameters must be
			// present. A missing one gives null and throws, and an unparsable NewsDate makes
			// Convert.ToDateTime throw.
			m_strNewsID = Request["NewsID"].Trim();
			m_strMediaID = Request["MediaID"].Trim();
			m_strRegionID = Request["RegionID"].Trim();
			m_strSectionID = Request["SectionID"].Trim();
			m_strEditionID = Request["EditionID"].Trim();
			m_strSeriesID = Request["SeriesID"].Trim();
			m_dtNewsDate = Convert.ToDateTime(Request["NewsDate"].Trim());

			// These run after the keys are read and the connection is opened, since both queries
			// bind those keys.
			GetMediaNameRegionName();
			GetRegionMaster();
		}

		//媒体名取得
		private void GetMediaNameRegionName()
		{
			// MEDIANAME is wrapped in nvl so a null name comes back as a single space, which the
			// string cast below accepts.
			string strSQL = 
				"SELECT A.REGIONNAME as RegionName, nvl(B.MEDIANAME,' ') as MEDIANAME "+
				" FROM MREGION A, MMEDIA B "+
				" WHERE A.NEWSID = B.NEWSID "+
				"   AND A.MEDIAID = B.MEDIAID "+
				"   AND A.NEWSID = B.NEWSID "+
				"   AND A.NEWSID = :NewsID "+
				"   AND A.MEDIAID = :MediaID "+
				"   AND A.REGIONID = :RegionID ";
			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsID", m_strNewsID));
			m_sqlCmd.Parameters.Add(new OracleParameter("MediaID", m_strMediaID));
			m_sqlCmd.Parameters.Add(new OracleParameter("RegionID", m_strRegionID));
			m_sqlDR = m_sqlCmd.ExecuteReader();
			// Only the first row is read; any further matches are ignored.
			if(m_sqlDR.Read())
			{
				m_strMediaName = (string)m_sqlDR["MediaName"];
				m_strRegionName = (string)m_sqlDR["RegionName"];
			}
			else
			{
				m_strMediaName = "不明な媒体";
                m_strRegionName = "不明な地域";
			}
			m_sqlDR.Close();
		}

		//地域マスタ取得
		private void GetRegionMaster()
		{
			// Loads every region of this news and media, ordered by REGIONID, and keeps the rows
			// for later use through the public table.
			string strSQL = 
				"SELECT NEWSID,MEDIAID,REGIONID,REGIONNAME,SERIESADJUST,DATEADJUST "+
				" FROM MREGION "+
				" WHERE NEWSID = :NewsID "+
				"   AND MEDIAID = :MediaID "+
                " order by REGIONID ";

            // The adapter is built from the connection string rather than m_sqlConn, so it manages
            // its own connection.
            OracleDataAdapter sqlDA = new OracleDataAdapter(strSQL, Constants.IDS_CONNECTION);
			sqlDA.SelectCommand.Parameters.Add(new OracleParameter("NewsID", m_strNewsID));
			sqlDA.SelectCommand.Parameters.Add(new OracleParameter("MediaID", m_strMediaID));
			m_dtRegionMaster = new DataTable();
			sqlDA.Fill(m_dtRegionMaster);

			// Rows are matched by comparing the column's string form with the trimmed request
			// value, and the first match wins. For example, a stored number 1 converts to "1",
			// which a request value of "01" would not match, so both adjustments would stay 0.
			foreach(DataRow dr in m_dtRegionMaster.Rows)
			{
				if(Convert.ToString(dr["REGIONID"]).Equals(m_strRegionID))
				{
					// Convert.ToInt32 throws on DBNull, so a matched row needs both adjustment
					// columns filled.
					m_intSeriesAdjust = Convert.ToInt32(dr["SERIESADJUST"]);
					m_intDateAdjust = Convert.ToInt32(dr["DATEADJUST"]);
					break;
				}
			}
			
		}

		private void Page_Unload(object sender, System.EventArgs e)
		{
			// Closes the connection opened in Page_Load.
			m_sqlConn.Close();
		}

		#region Web フォーム デザイナで生成されたコード 
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: この呼び出しは ASP.NET Web フォーム デザイナで必要です。
			//
			InitializeComponent();
			// InitializeComponent runs first so the Load and Unload handlers are attached before
			// the page lifecycle reaches them.
			base.OnInit(e);
		}
		
		/// <summary>
		/// デザイナ サポートに必要なメソッドです｡
		/// コード エディタで変更しないでください｡
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Unload += new System.EventHandler(this.Page_Unload);
		}
		#endregion
	}
}
