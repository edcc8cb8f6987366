/*
 * Builds the per-page output status of one edition. Page_Load opens a shared connection, reads the
 * edition keys and NewsDate, then calls LoadInitialData for the media name, process count and
 * series ID, and LoadViewData for the page rows. LoadViewData runs a query that yields one row per
 * page and process, and AddNewsData folds each page's consecutive rows into one comma-joined
 * string in m_arNewsData. Both loaders share m_sqlCmd and m_sqlDR, and Page_Unload closes the
 * connection.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OracleClient;

namespace PELMERIO.ASPX.OutputStatus
{
	/// <summary>
	/// OutputStatusR の概要の説明です。
	/// </summary>
	public class OutputStatusR : System.Web.UI.Page
	{
		OracleConnection		m_sqlConn;
		OracleCommand			m_sqlCmd;
		OracleDataReader		m_sqlDR;

		public	string			m_strNewsID;
		public	string			m_strMediaID;
		public	string			m_strNewsDate;
		public	string			m_strSectionID;
		public	string			m_strEditionID;
		/// <summary>
		/// Stays 0 when no mMedia row matches; AddNewsData then merges no rows, so every query row
		/// becomes its own entry.
		/// </summary>
		public	int				m_nProcessCount = 0;
		public	string			m_strSeriesID;
		public	string			m_strMediaName;
		public	System.DateTime	m_dtNowDate;

		/// <summary>
		/// Holds one comma-joined string per page and is rebuilt by AddNewsData on each call.
		/// </summary>
		public	System.Collections.ArrayList	m_arNewsData = new System.Collections.ArrayList();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Db Connection open
			m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			m_strNewsID = Request["NI"];
			m_strMediaID = Request["MI"];
			m_strSectionID = Request["SI"];
			m_strEditionID = Request["EI"];

			m_dtNowDate = DateTime.Now;
			m_strNewsDate = Request["NewsDate"];
			// Without NewsDate, today's date is used, both as yyyy/MM/dd text for the queries and
			// as m_dtNowDate. A supplied value is parsed instead, and Convert.ToDateTime throws
			// FormatException for text that is not a date.
			if (m_strNewsDate == null || m_strNewsDate == "")
				m_strNewsDate = m_dtNowDate.ToString("yyyy/MM/dd");
			else
				m_dtNowDate = Convert.ToDateTime(m_strNewsDate);

			LoadInitialData();

			LoadViewData();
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
		/// LoadInitialData()
		/// </summary>
		private void LoadInitialData()
		{
			string strSQL;

			// Media名、工程数の取得
			strSQL = "select MediaID,MediaName, ProcessCount "
					+ " from mMedia "
					+ " where NewsID=:NewsID"
					+ " and MediaID=:MediaID"
					+ " ";
			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.Parameters.Clear();
			AddParameter(m_sqlCmd, "NewsID", m_strNewsID);
			AddParameter(m_sqlCmd, "MediaID", m_strMediaID);
			m_sqlDR = m_sqlCmd.ExecuteReader();
	
			if (m_sqlDR.Read())
			{
				m_strMediaName = m_sqlDR["MediaName"].ToString();
				m_nProcessCount = Convert.ToInt32(m_sqlDR["ProcessCount"]); 
			}	
			m_sqlDR.Close();
			//フレーム名の取得
			strSQL = "select nvl(SeriesID,' ') SeriesID from tSchedule "
					+ " where NewsID=:NewsID"
					+ " and MediaID=:MediaID"
					+ " and NewsDate=:NewsDate"
					+ " and SectionID=:SectionID"
					+ " and EditionID=:EditionID";
			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.Parameters.Clear();
			AddParameter(m_sqlCmd, "NewsID", m_strNewsID);
			AddParameter(m_sqlCmd, "MediaID", m_strMediaID);
			AddParameter(m_sqlCmd, "NewsDate", m_strNewsDate);
			AddParameter(m_sqlCmd, "SectionID", m_strSectionID);
			AddParameter(m_sqlCmd, "EditionID", m_strEditionID);
			m_sqlDR = m_sqlCmd.ExecuteReader();
			// SeriesID stays null when there is no schedule row, and becomes a single space when
			// the column is null.
			if (m_sqlDR.Read())
				m_strSeriesID = (string)m_sqlDR["SeriesID"];
			m_sqlDR.Close();
		}

		/// <summary>
		/// LoadViewData()
		/// </summary>
		public void LoadViewData()
		{
			// 面データ取得
			string strSQL = "select distinct t1.PageID PageID,t4.StyleName StyleName,t1.AdvertHeight AdvertHeight,"
							+ "decode(nvl(t3.PlaneC,'0'),'1','true','false') PlaneC, "
							+ "decode(nvl(t3.PlaneM,'0'),'1','true','false') PlaneM, "
							+ "decode(nvl(t3.PlaneY,'0'),'1','true','false') PlaneY, "
							+ "decode(nvl(t3.PlaneK,'0'),'1','true','false') PlaneK, "
							+ "rtrim(t5.ProcessID) ProcessID,"
							+ "rtrim(nvl(t5.ReferProcessID,' ')) ReferProcessID,"
							+ "rtrim(nvl(t2.GenreName,'(未定)')) GenreName,"
							+ "nvl(t1.CTPOutStatK,'0') CTPOutStatK "
							+ "from tPages t1 ,mGenre t2  ,mColor t3, mStyle  t4, tPages t5 "
							+ "where t1.NewsID = t2.NewsID(+) "
							+ "  and t1.MediaID = t2.MediaID(+) "
							+ "  and t1.GenreID = t2.GenreID(+) "
							+ "  and t1.NewsID = t3.NewsID(+) "
							+ "  and t1.ColorID = t3.ColorID(+) "
							+ "  and t1.NewsID = t4.NewsID(+) "
							+ "  and t1.MediaID = t4.MediaID(+) "
							+ "  and t1.StyleID = t4.StyleID(+) "
							+ "  and t1.NewsID = t5.NewsID "
							+ "  and t1.MediaID = t5.MediaID "
							+ "  and t1.NewsID = t5.NewsID "
							+ "  and t1.NewsDate = t5.NewsDate "
							+ "  and t1.SectionID = t5.SectionID "
							+ "  and t1.EditionID = t5.EditionID "
							+ "  and t1.PageID = t5.PageID "
							+ "  and ( (t1.GenreID <> '000' and t1.GenreID Is Not Null) "
							+ "       or (t1.GenreID = '000' and t1.ReferProcessID Is null ) ) "
							+ "  and (t1.ProcessID = t5.ReferProcessID "
							+ "    or t1.ProcessID = t5.ProcessID) "
							+ "  and t1.NewsID = :NewsID"
							+ "  and t1.MediaID = :MediaID"
							+ "  and t1.NewsDate = :NewsDate"
							+ "  and t1.SectionID = :SectionID"
							+ "  and t1.EditionID = :EditionID"
							+ " order by PageID ,ProcessID";
			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.Parameters.Clear();
			AddParameter(m_sqlCmd, "NewsID", m_strNewsID);
			AddParameter(m_sqlCmd, "MediaID", m_strMediaID);
			AddParameter(m_sqlCmd, "NewsDate", m_strNewsDate);
			AddParameter(m_sqlCmd, "SectionID", m_strSectionID);
			AddParameter(m_sqlCmd, "EditionID", m_strEditionID);

			m_sqlDR = m_sqlCmd.ExecuteReader();

			// m_arNewsDataに各行の内容を","つなぎの文字列で代入する処理
			AddNewsData();
			
			m_sqlDR.Close();
		}
		/// <summary>
		/// AddNewsData()
		/// </summary>
		private void AddNewsData()
		{
			int iProcessNo=1;	//工程順番

			//リストの初期化
			m_arNewsData.Clear();
			
			//初期化
			iProcessNo = 1;
			int j= 0;
			// Rows arrive ordered by PageID and ProcessID; the loop takes each page to have
			// exactly m_nProcessCount consecutive rows, with its first process first.
			while(m_sqlDR.Read())
			{
				//データアドレスの代入
				string strBuf = (string)m_sqlDR[0];
				//OracleデータリーダからのPageId以降のデータ代入
				for (j=1; j <= 10; j++)
				{
					strBuf += "," + m_sqlDR[j];
				}

				//5工程分を1面の情報として代入
				for ( ; iProcessNo < m_nProcessCount; iProcessNo++)
				{
					m_sqlDR.Read(); //次工程の情報を読み込む
					//紙記事以外なので記事形態以降を代入
					for (j=7; j <= 10; j++)
					{
						strBuf += "," + m_sqlDR[j];
					}
				}
				// Without this reset, the for loop would be skipped for every page after the
				// first, since iProcessNo would still equal m_nProcessCount.
				iProcessNo = 1;	//初期化
				// 1面のデータになる
				m_arNewsData.Add(strBuf);
			}
		}

		/// <summary>
		/// Page_Unload()
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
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
