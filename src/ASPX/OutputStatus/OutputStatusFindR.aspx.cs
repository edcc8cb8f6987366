/*
 * Lists the editions of one media within a date range. Page_Load opens a connection, reads the
 * news and media IDs and the range from the request, fills in defaults, looks up the media name
 * with a scalar query and calls LoadData. LoadData fills m_dtOutPutStatus through a data adapter
 * that opens its own connection from the connection string, so only the name lookup uses
 * m_sqlConn, which Page_Unload closes.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OracleClient;

namespace PELMERIO
{
	/// <summary>
	/// OutputStatusFindR の概要の説明です。
	/// </summary>
	public class OutputStatusFindR : System.Web.UI.Page
	{
		OracleConnection		m_sqlConn;
		OracleCommand			m_sqlCmd;

		public string		m_strNewsID;
		public string		m_strMediaID;
		public string		m_strDateBegin;
		public string		m_strDateEnd;
		public string		m_strMediaName;
		public DataTable	m_dtOutPutStatus;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Db Connection open
			m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			// QueryString取得
			m_strNewsID = (Request["NewsID"] == null ? Constants.IDS_NEWSID : Request["NewsID"]).Trim();
			m_strMediaID = (Request["MediaID"] == null ? Constants.IDS_MEDIAID : Request["MediaID"]).Trim();
			m_strDateBegin = Request["DateBegin"];
			m_strDateEnd = Request["DateEnd"];

			DateTime	dtDate = DateTime.Today;

			// QueryStringがセットされていない場合はNullなのでデフォルト値セット
			if (m_strDateBegin == null || m_strDateBegin.Trim() == "")
			{
				m_strDateBegin = dtDate.ToString("yyyy/MM/dd");
			}
			if (m_strDateEnd == null || m_strDateEnd.Trim() == "")
			{
				m_strDateEnd = dtDate.AddDays(7).ToString("yyyy/MM/dd");
			}
			// Media名の取得
			string strSQL;

			strSQL = "select nvl(MediaName,' ') MediaName "
					+ " from mMedia "
					+ " where NewsID=:NewsID"
					+ "  and MediaID=:MediaID";
			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.Parameters.Clear();
			AddParameter(m_sqlCmd, "NewsID", m_strNewsID);
			AddParameter(m_sqlCmd, "MediaID", m_strMediaID);
			//MediaNameに媒体名を入れて返す
			m_strMediaName = (string)m_sqlCmd.ExecuteScalar();

			// データロードメソッドの呼び出し
			LoadData();
		}

		/// <summary>
		/// パラメータの追加
		/// </summary>
		private static void AddParameter(OracleCommand cmd, string strName, string strValue)
		{
			OracleParameter param = cmd.Parameters.Add(strName, OracleType.VarChar);
			param.Value = (strValue == null) ? (object)DBNull.Value : strValue;
		}

		/// <summary>
		/// LoadData()
		/// </summary>
		private void LoadData()
		{
			string strSQL;

			// Returns one row per edition in the range: distinct collapses the page rows of t1,
			// and t4 counts each edition's process A pages as PageCount. The inner joins drop
			// editions with no schedule row or no process A page, and between includes both ends
			// of the range.
			strSQL = "select distinct t1.NewsDate NewsDate, t1.SectionID SectionID, rtrim(nvl(SeriesID,' ')) SeriesID,"
					+ "t1.EditionID EditionID,  nvl(FixedID,0) FixedID,"
					+ "t1.MediaID MediaID,  rtrim(nvl(t3.MediaName,' '))  MediaName,t4.PageCount PageCount "
					+ " from tPages t1, tSchedule t2, mMedia t3, "
					+ " ( select NewsID,MediaID,NewsDate,SectionID,EditionID,count(PageID) PageCount"
					+ "    from tPages "
					+ "    where ProcessID = 'A' "
					+ "    group by NewsID,MediaID,NewsDate,SectionID,EditionID"
					+ "  ) t4 "
					+ " where t1.NewsID=t3.NewsID  "
					+ "   and t1.MediaID = t3.MediaID"
					+ "   and t1.NewsID=t2.NewsID "
					+ "   and t1.MediaID = t2.MediaID "
					+ "   and t1.NewsDate=t2.NewsDate "
					+ "   and t1.SectionID=t2.SectionID "
					+ "   and t1.EditionID=t2.EditionID "
					+ "   and t1.NewsID = t4.NewsID  "
					+ "   and t1.MediaID = t4.MediaID "
					+ "   and t1.NewsDate = t4.NewsDate  "
					+ "   and t1.SectionID = t4.SectionID "
					+ "   and t1.EditionID = t4.EditionID "
					+ "   and t1.NewsID=:NewsID"
					+ "   and t1.MediaID = :MediaID"
					+ "   and t1.NewsDate between :DateBegin and :DateEnd"
					+ "   order by t1.NewsDate,t1.MediaID,t1.SectionID,t1.EditionID ";
			OracleDataAdapter da = new OracleDataAdapter(strSQL, Constants.IDS_CONNECTION);
			AddParameter(da.SelectCommand, "NewsID", m_strNewsID);
			AddParameter(da.SelectCommand, "MediaID", m_strMediaID);
			AddParameter(da.SelectCommand, "DateBegin", m_strDateBegin);
			AddParameter(da.SelectCommand, "DateEnd", m_strDateEnd);
			m_dtOutPutStatus = new DataTable();
			da.Fill(m_dtOutPutStatus);

		}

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
