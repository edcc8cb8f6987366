/*
 * Builds the result side of the issue search for one paper and one media. Page_Load opens a
 * connection that every query in the class shares, reads and trims the request values, and
 * defaults an empty date range. It then calls LoadInitialData, which fetches the date label, press
 * interval and media name. LoadData is public and runs the listing query on the same m_sqlCmd,
 * returning a live reader. Page_Unload closes the connection, so that reader must be consumed and
 * closed before unload and before m_sqlCmd runs anything else.
 */
using System;
using System.Data.OracleClient;

namespace PELMERIO
{
	public class BasisFindR : System.Web.UI.Page
	{
		//-<EVENTS id="EVENT-PAGE-LOAD">

		//SQLサーバとの接続変数
		private OracleConnection m_sqlConn;
		private OracleCommand m_sqlCmd;
		private OracleDataReader m_sqlDR;

		public string m_strNewsID;          // 紙ID
		public string m_strMediaID;         // 媒体ID
		public string m_strMediaName;       // 媒体名
		public string m_strRegionID;        // 地域ID
		public string m_strDateType;        // 発行日種別
		public string m_strDateBegin;       // 検索対象発行日範囲開始
		public string m_strDateEnd;         // 検索対象発行日範囲終了
		public string m_strDateName;
		public string m_strPressInterval;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// ユーザ業務処理

			m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection=m_sqlConn;
			m_sqlConn.Open();
			// Trim is called directly on each request value, so a missing NewsID, MediaID,
			// RegionID, DateBegin or DateEnd throws NullReferenceException; DateType is not
			// trimmed and may stay null.
			m_strNewsID=Request["NewsID"].Trim();
			m_strMediaID=Request["MediaID"].Trim();
			m_strRegionID=Request["RegionID"].Trim();
			m_strDateType=Request["DateType"];
			m_strDateBegin=Request["DateBegin"].Trim();
			m_strDateEnd= Request["DateEnd"].Trim();


			// An empty range defaults to today through 14 days later, both written as yyyy/MM/dd,
			// where '/' becomes the current culture's date separator.
			System.DateTime dtDate = System.DateTime.Today;
			if (m_strDateBegin == "")
			{
				m_strDateBegin = dtDate.ToString("yyyy/MM/dd");
			}
			if (m_strDateEnd == "")
			{
				m_strDateEnd = dtDate.AddDays(14).ToString("yyyy/MM/dd");
			}
			LoadInitialData();
		}


		private void LoadInitialData()
		{
			// 紙名情報取得
			string strSQLMain = "select nvl(NewsName,' ') as NewsName,"
				+ "nvl(DateType,' ') as DateType from mNewsName "
				+ " where NewsID=:NewsID ";
			m_sqlCmd.CommandText = strSQLMain;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsID", m_strNewsID));
			m_sqlDR = m_sqlCmd.ExecuteReader();
			bool find = m_sqlDR.Read();
			// When the paper is not found, the message goes to Session and the method returns
			// early, leaving m_strDateName, m_strPressInterval and m_strMediaName null.
			if (!find)
			{
				m_sqlDR.Close();
				Session["ErrorMessage"]="紙名情報を取得できませんでした｡";
				return;
			}

			// Only DateType is read from this row; exactly "02" picks the first label and anything
			// else picks the second.
			if ((string)m_sqlDR["DateType"]=="02")
				m_strDateName="組日";
			else
				m_strDateName="発行日";

			m_sqlDR.Close();

			//----------------------------------
			// 媒体情報取得
			//----------------------------------
			strSQLMain = "select nvl(PressInterval,'"+Constants.IDS_PRESSINTERVAL_SPECIAL+"')PressInterval, "
				+ " nvl(MediaName,' ')MediaName "
				+ " from mMedia "
				+ " where NewsID=:NewsID "
				+ "  and MediaID=:MediaID ";
			// A NULL PressInterval comes back as Constants.IDS_PRESSINTERVAL_SPECIAL, so an empty
			// interval arises only when no media row matches.
			m_sqlCmd.CommandText = strSQLMain;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsID", m_strNewsID));
			m_sqlCmd.Parameters.Add(new OracleParameter("MediaID", m_strMediaID));
			m_sqlDR = m_sqlCmd.ExecuteReader();
			find = m_sqlDR.Read();
			if (find)
			{
				m_strPressInterval=(string)m_sqlDR["PressInterval"];
				m_strMediaName=(string)m_sqlDR["MediaName"];
			}
			else
			{
				m_strPressInterval="";
				m_strMediaName="不明な媒体";
			}
			m_sqlDR.Close();

		}



		public OracleDataReader LoadData()
		{
			// 指定された紙、媒体、日付範囲の、
			// 掲載済ページが存在する発行情報のリストを取得する
			string strSQLMain = "select "
				+ " t1.NewsDate, "
				+ " t1.SectionID, "
				+ " nvl(t2.SeriesID,'') as SeriesID, "
				+ " t1.EditionID, "
				+ " decode(nvl(t2.FixedID,'0'),'1','true','false') as FixedID, "
				+ " count(t1.PageID) as PageCount, "
				+ " nvl(t2.PressName,'') as PressName "
				+ " from tPages t1 "
				+ " left join tSchedule t2 "
				+ " on t1.NewsID = t2.NewsID "
				+ " and t1.MediaID = t2.MediaID "
				+ " and t1.NewsDate = t2.NewsDate "
				+ " and t1.SectionID = t2.SectionID "
				+ " and t1.EditionID = t2.EditionID "
				+ " where t1.NewsID=:NewsID "
				+ " and t1.MediaID=:MediaID "
				+ " and t1.NewsDate between :DateBegin "
				+ " and :DateEnd "
				+ " and t1.ProcessID='A' "
				+ " group by t1.NewsDate,t1.SectionID,SeriesID,t1.EditionID,FixedID,PressName "
				+ " order by t1.NewsDate,t1.SectionID,t1.EditionID ";


			// Per issue date, section and edition, counts the tPages rows with ProcessID 'A'. The
			// left join keeps pages that have no matching tSchedule row, and their schedule
			// columns come back null. FixedID is 'true' only when the schedule's FixedID is '1'; a
			// NULL becomes '0' and then 'false'.
			m_sqlCmd.CommandText = strSQLMain;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsID", m_strNewsID));
			m_sqlCmd.Parameters.Add(new OracleParameter("MediaID", m_strMediaID));
			// Both bounds are bound as strings and are inclusive through between.
			m_sqlCmd.Parameters.Add(new OracleParameter("DateBegin", m_strDateBegin));
			m_sqlCmd.Parameters.Add(new OracleParameter("DateEnd", m_strDateEnd));
			m_sqlDR = m_sqlCmd.ExecuteReader();

			// The reader stays open on m_sqlCmd, and the caller owns closing it.
			return m_sqlDR;
		}

		//-<EVENT NAME="PAGE_UNLOAD">
		private void Page_Unload(object sender, System.EventArgs e)
		{
			//----------------------------------
			// SQLサーバとの切断処理
			//----------------------------------
			m_sqlConn.Close();

		}


		//-<EVENT NAME="WEBAPP.INITIALIZECOMPONENT-EVENTS">
		#region Web フォーム デザイナで生成されたコード
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN : この呼び出しは ASP.NET Web フォーム デザイナで必要です。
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Unload += new System.EventHandler(this.Page_Unload);
		}
		#endregion
	}
}
