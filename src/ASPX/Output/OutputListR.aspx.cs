/*
 * Serves one edition's page list. Page_Load opens a shared Oracle connection, reads the edition
 * keys from the request and calls LoadInitialData. That method loads the media name, the process
 * count, the series ID and the highest page ID, all through the one shared command. LoadData then
 * uses the process count to build a query with one column group per process, outer-joining each
 * process A page to its rows for the other processes, and returns the open reader. Page_Unload
 * closes the connection at the end of the request.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OracleClient;

namespace PELMERIO
{
	/// <summary>
	/// OutputList の概要の説明です。
	/// </summary>
	public class OutputListR : System.Web.UI.Page
	{
		OracleConnection		m_sqlConn;
		/// <summary>
		/// One command is reused for every query; each query resets CommandText and clears
		/// Parameters before binding its own values, so no earlier binding lingers.
		/// </summary>
		OracleCommand			m_sqlCmd;
		OracleDataReader		m_sqlDR;
		public string		m_strNewsID;
		public string		m_strMediaID;
		public string		m_strNewsDate;
		public string		m_strSectionID;
		public string		m_strEditionID;
		public string		m_strSeriesID;
		public string		m_strDeviceID;
		public int			m_nPageOffset;
		public string		m_strMediaName;
		public DateTime		m_dtEditDate;
		public DateTime		m_dtNewsDate;
		/// <summary>
		/// Taken from mMedia.ProcessCount; LoadData adds one column group and one pair of tables
		/// for each process, and a join block for each process after the first.
		/// </summary>
		public int			m_nProcessCount;
		/// <summary>
		/// Highest PageID among the edition's process A pages, or 0 when there are none, because of
		/// the nvl around max.
		/// </summary>
		public int			m_nLastPageID;

		/// <summary>
		/// Page_Load()
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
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

			//ページが表示される度毎にロードされる
			m_dtNewsDate = Convert.ToDateTime(m_strNewsDate);

			LoadInitialData();
		}

		/// <summary>
		/// パラメータの追加
		/// </summary>
		private static void AddParameter(OracleCommand cmd, string strName, string strValue)
		{
			OracleParameter param = cmd.Parameters.Add(strName, OracleType.VarChar);
			// A null value is bound as DBNull, so a missing request value reaches the query as SQL
			// NULL, and an equality test against it matches no rows.
			param.Value = (strValue == null) ? (object)DBNull.Value : strValue;
		}

		/// <summary>
		/// LoadInitialData()
		/// </summary>
		private void LoadInitialData()
		{
			string		strSQL;
			bool		bRes;

			strSQL = "select MediaID,nvl(MediaName,' ') MediaName, ProcessCount "
					+ " from mMedia "
					+ " where NewsID=:NewsID"
					+ " and MediaID=:MediaID ";
			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.Parameters.Clear();
			AddParameter(m_sqlCmd, "NewsID", m_strNewsID);
			AddParameter(m_sqlCmd, "MediaID", m_strMediaID);
			m_sqlDR = m_sqlCmd.ExecuteReader();

			bRes = m_sqlDR.Read();
	
			// When no media row exists, the reader and connection are closed and a message is
			// stored in the session; the fields below keep their defaults, so m_nProcessCount
			// stays 0.
			if (! bRes)
			{
				m_sqlDR.Close();
				m_sqlConn.Close();
				Session["ErrorMessage"] = "媒体名情報を取得できませんでした｡";
			}
			else
			{
				m_strMediaName = (string)m_sqlDR["MediaName"];
				m_nProcessCount = Convert.ToInt32(m_sqlDR["ProcessCount"].ToString());

				m_sqlDR.Close();

				m_nPageOffset = 0;

				// When the column is null, ToString on the value gives an empty string, and the
				// else branch below also leaves m_strSeriesID empty when no schedule row exists.
				strSQL = "select nvl(SeriesID,'') as SeriesID from tSchedule where NewsID=:NewsID"
						+ "  and MediaID=:MediaID"
						+ "  and NewsDate=:NewsDate"
						+ "  and SectionID=:SectionID"
						+ "  and EditionID=:EditionID ";
				m_sqlCmd.CommandText = strSQL;
				m_sqlCmd.Parameters.Clear();
				AddParameter(m_sqlCmd, "NewsID", m_strNewsID);
				AddParameter(m_sqlCmd, "MediaID", m_strMediaID);
				AddParameter(m_sqlCmd, "NewsDate", m_strNewsDate);
				AddParameter(m_sqlCmd, "SectionID", m_strSectionID);
				AddParameter(m_sqlCmd, "EditionID", m_strEditionID);
				m_sqlDR = m_sqlCmd.ExecuteReader();

				bRes = m_sqlDR.Read();
	
				if (bRes)
					m_strSeriesID = m_sqlDR["SeriesID"].ToString();
				else
					m_strSeriesID = "";

				m_sqlDR.Close();

				// 最終ページIDを取得する。
				strSQL = "select nvl(max(PageID),0) as MaxPageID "
						+ " from tPages where NewsID=:NewsID"
						+ "  and MediaID=:MediaID"
						+ "  and NewsDate=:NewsDate"
						+ "  and SectionID=:SectionID"
						+ "  and EditionID=:EditionID"
						+ "  and ProcessID='A' ";
				m_sqlCmd.CommandText = strSQL;
				m_sqlCmd.Parameters.Clear();
				AddParameter(m_sqlCmd, "NewsID", m_strNewsID);
				AddParameter(m_sqlCmd, "MediaID", m_strMediaID);
				AddParameter(m_sqlCmd, "NewsDate", m_strNewsDate);
				AddParameter(m_sqlCmd, "SectionID", m_strSectionID);
				AddParameter(m_sqlCmd, "EditionID", m_strEditionID);

				m_sqlDR = m_sqlCmd.ExecuteReader();

				bRes = m_sqlDR.Read();

				// An aggregate without group by always returns one row, so m_nLastPageID is set on
				// every successful media lookup.
				if (bRes)
					m_nLastPageID = Convert.ToInt32(m_sqlDR["MaxPageID"].ToString());

				m_sqlDR.Close();
	 	   }

		}

		/// <summary>
		/// LoadData()
		/// </summary>
		/// <returns></returns>
		public OracleDataReader LoadData()
		{
			string strSQL;
			int			iProcessNo;		// 製品工程順番
			char		chProcess;		// 製品工程

			// Each process character adds four columns named with that character as a suffix, so a
			// process count of 3 adds twelve columns; nvl supplies defaults when the outer join
			// finds no row.
			strSQL = "select A.PageID as PageID,A.StyleID as StyleID,s.StyleName as StyleName,";

			for (iProcessNo=0; iProcessNo < m_nProcessCount; iProcessNo++)
			{
				chProcess = Constants.PROCESSID[iProcessNo];
				strSQL = strSQL + "nvl(" + chProcess + ".BuildBasis,'0') as BuildBasis_" + chProcess + ",";
					strSQL = strSQL + "nvl(" + chProcess + ".GenreID,'000') as GenreID_" + chProcess + ",";
					strSQL = strSQL + "nvl(g" + chProcess + ".GenreName,'') as GenreName_" + chProcess + ",";
					strSQL = strSQL + "nvl(" + chProcess + ".CTPOutStatK,'0') as Output_" + chProcess + ",";
			}

			strSQL = strSQL + "nvl(cA.PlaneC,'0') as PlaneC_A,nvl(cA.PlaneM,'0') as PlaneM_A,nvl(cA.PlaneY,'0') as PlaneY_A,nvl(cA.PlaneK,'0') as PlaneK_A,"
					+ "nvl(A.AdvertHeight,0) as AdvertHeight ";

			strSQL = strSQL + " from ";

			for (iProcessNo=0; iProcessNo < m_nProcessCount; iProcessNo++)
			{
				chProcess = Constants.PROCESSID[iProcessNo];
				strSQL = strSQL + "tPages " + chProcess + ",mGenre g" + chProcess + ",";
			}

			// The fixed conditions name the aliases A, gA and cA directly, so the first process
			// character must produce A. The (+) markers make style, genre and colour Oracle outer
			// joins, which keeps every process A page even when those rows are missing.
			strSQL = strSQL 
					+ "mColor cA,mStyle s "
					+ " where A.NewsID=:NewsID"
					+ " and A.MediaID=:MediaID"
					+ " and A.NewsDate=:NewsDate"
					+ " and A.SectionID=:SectionID"
					+ " and A.EditionID=:EditionID"
					+ " and A.ProcessID='A' "
					+ " and s.NewsID(+)=A.NewsID "
					+ " and s.MediaID(+)=A.MediaID "
					+ " and s.StyleID(+)=A.StyleID "
					+ " and gA.NewsID(+)=A.NewsID "
					+ " and gA.MediaID(+)=A.MediaID "
					+ " and gA.GenreID(+)=A.GenreID "
					+ " and cA.NewsID(+)=A.NewsID "
					+ " and cA.ColorID(+)=A.ColorID ";

			// Starts at 1 because the first process is the base alias A, already constrained
			// above. Each later process is outer-joined on the same page key and its own
			// ProcessID, so a page lacking that process still appears with nvl defaults.
			for (iProcessNo=1; iProcessNo < m_nProcessCount; iProcessNo++)
			{
				chProcess = Constants.PROCESSID[iProcessNo];
				strSQL = strSQL + " and " + chProcess + ".NewsID(+)=A.NewsID "
					+ " and " + chProcess + ".MediaID(+)=A.MediaID "
					+ " and " + chProcess + ".NewsDate(+)=A.NewsDate "
					+ " and " + chProcess + ".SectionID(+)=A.SectionID "
					+ " and " + chProcess + ".EditionID(+)=A.EditionID "
					+ " and " + chProcess + ".PageID(+)=A.PageID "
					+ " and " + chProcess + ".ProcessID(+)='" + chProcess + "' "
					+ " and g" + chProcess + ".NewsID(+)=" + chProcess + ".NewsID "
					+ " and g" + chProcess + ".MediaID(+)=" + chProcess + ".MediaID "
					+ " and g" + chProcess + ".GenreID(+)=" + chProcess + ".GenreID ";

			}

			strSQL = strSQL
					+ " order by A.PageID ";

			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.Parameters.Clear();
			AddParameter(m_sqlCmd, "NewsID", m_strNewsID);
			AddParameter(m_sqlCmd, "MediaID", m_strMediaID);
			AddParameter(m_sqlCmd, "NewsDate", m_strNewsDate);
			AddParameter(m_sqlCmd, "SectionID", m_strSectionID);
			AddParameter(m_sqlCmd, "EditionID", m_strEditionID);

			// The reader is returned open and also kept in m_sqlDR; it must be read before
			// Page_Unload closes the connection.
			m_sqlDR = m_sqlCmd.ExecuteReader();

			return m_sqlDR;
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
