/*
 * Loads the data a schedule view page needs for one news ID, date, media group, section group and
 * edition. Page_Load opens a shared Oracle connection and reads the request values, using the
 * Constants defaults for missing ones and today for the date. It then parses the date and loads
 * that day's notice text. LoadMediaInfo and LoadSectionInfo return DataTables through their own
 * adapters. LoadViewData runs on the shared command and fills m_arNewsData through AddNewsData.
 * All of them read the fields set in Page_Load, so they must run after it and before Page_Unload
 * closes the connection.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PELMERIO.ASPX.ViewSchedule
{
	/// <summary>
	/// ScheduleViewR1 の概要の説明です。
	/// </summary>
	public class ScheduleViewR1 : System.Web.UI.Page
	{
		//接続用オブジェクト
		private System.Data.OracleClient.OracleConnection m_sqlConn;
		/// <summary>
		/// Only LoadNotice and LoadViewData use this command and reader; the two DataTable loaders
		/// open their own connections through adapters.
		/// </summary>
		private System.Data.OracleClient.OracleCommand m_sqlCmd;
		private System.Data.OracleClient.OracleDataReader m_sqlDR;

		// クエリストリング
		public string m_strNewsID;
		public string m_strMediaGroup;
		public string m_strMediaName;
		public string m_strSectionGroup;
		public string m_strEditionID;
		public string m_strNewsDate;
		/// <summary>
		/// m_dtNowDate is taken once per request; m_dtEditDate is the requested NewsDate parsed
		/// into a DateTime.
		/// </summary>
		public DateTime m_dtNowDate;
		public DateTime m_dtEditDate;


		// 変更日
		public string m_strNotice;

		// 優先記事ID
		public string m_strFixedID;
		
		// 連動記事ID
		public string m_strSeriesID;

		/// <summary>
		/// Holds one comma-joined string per page; each LoadViewData call clears and rebuilds it.
		/// </summary>
		public System.Collections.ArrayList m_arNewsData = new System.Collections.ArrayList();

		//--------------------------------
		// ページ ロード処理
		//-------------------------------- 
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 接続用インスタンスを作成
			m_sqlConn = new System.Data.OracleClient.OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new System.Data.OracleClient.OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			// クエリストリングの値を読み込む
			m_strNewsID = Request["NewsID"];
			// Request[] searches the query string, form, cookies and server variables in turn; a
			// missing or empty value falls back to the matching Constants default.
			if(m_strNewsID == null || m_strNewsID == "")
				m_strNewsID = Constants.IDS_NEWSID;

			m_strMediaGroup = Request["MediaGroup"];
			if(m_strMediaGroup == null || m_strMediaGroup == "")
				m_strMediaGroup = Constants.IDS_MEDIAGROUP;
			
			m_strSectionGroup = Request["SectionGroup"];
			if(m_strSectionGroup == null || m_strSectionGroup == "")
				m_strSectionGroup = Constants.IDS_SECTIONGROUP;

			m_strEditionID = Request["EditionID"];
			if(m_strEditionID == null || m_strEditionID == "")
				m_strEditionID = Constants.IDS_EDITIONID;

			m_dtNowDate = DateTime.Now;
			m_strNewsDate= Request["NewsDate"];
			// The default date uses the yyyy/MM/dd pattern that LoadNotice compares against
			// To_char(NewsDate,'yyyy/mm/dd').
			if(m_strNewsDate == null || m_strNewsDate == "")
				m_strNewsDate = m_dtNowDate.ToString("yyyy/MM/dd");

			// Convert.ToDateTime parses with the current culture, so a NewsDate it cannot read
			// throws here before any data is loaded.
			m_dtEditDate = Convert.ToDateTime(m_strNewsDate);

			//変更日の読み込み
			LoadNotice();
		}

		//--------------------------------
		// バインド変数の追加
		//-------------------------------- 
		private static void AddParameter(System.Data.OracleClient.OracleCommand p_cmd,
			string p_strName, string p_strValue)
		{
			// Every value is bound as Char; a null or empty value becomes DBNull, and a comparison
			// with it matches no row.
			System.Data.OracleClient.OracleParameter prm =
				p_cmd.Parameters.Add(p_strName, System.Data.OracleClient.OracleType.Char);
			if (p_strValue == null || p_strValue == "")
				prm.Value = DBNull.Value;
			else
				prm.Value = p_strValue;
		}

		//--------------------------------
		// 媒体情報の読み込み
		//-------------------------------- 
		public DataTable LoadMediaInfo()
		{
			string strSql;
			// BindList receives arParams and the group string; its returned text goes inside IN
			// (...), and the parameters it leaves in arParams are added to the command after
			// pNewsID.
			ArrayList arParams = new ArrayList();
			strSql =
				"select distinct MediaID, nvl(MediaName,' ') MediaName, ProcessCount " +
				" from mMedia " +
				" where NewsID=:pNewsID " +
				"   and MediaID in (" + ScheduleFindR.BindList(arParams, "MediaGroup", m_strMediaGroup) + ") " +
				"   order by MediaID ";

			// Fill opens the adapter's own connection from the connection string and closes it
			// again, independent of m_sqlConn.
			System.Data.OracleClient.OracleDataAdapter oda =
				new System.Data.OracleClient.OracleDataAdapter(strSql, Constants.IDS_CONNECTION);
			AddParameter(oda.SelectCommand, "pNewsID", m_strNewsID);
			foreach (System.Data.OracleClient.OracleParameter oParam in arParams)
				oda.SelectCommand.Parameters.Add(oParam);
			DataTable dt = new DataTable();
			oda.Fill(dt);

			return dt;
		}

		//--------------------------------
		// 面情報の読み込み
		//-------------------------------- 
		public DataTable LoadSectionInfo(string p_strMediaID)
		{
			string strSql;
			ArrayList arParams = new ArrayList();
			strSql =
				"select distinct t1.SectionID,t1.EditionID, " +
				" decode(nvl(t2.FixedID,0),'1','true','false')  FixedID " +
				"  from tPages t1,tSchedule t2 " +
				"  where t1.NewsID = t2.NewsID " +
				"    and t1.MediaID = t2.MediaID " +
				"    and t1.NewsDate = t2.NewsDate " +
				"    and t1.SectionID = t2.SectionID " +
				"    and t1.EditionID = t2.EditionID " +
				"    and t1.NewsID = :pNewsID " +
				"     and t1.MediaID = :pMediaID " +
				"    and t1.NewsDate = :pNewsDate " +
				"    and t1.SectionID in (" + ScheduleFindR.BindList(arParams, "SectionGroup", m_strSectionGroup) + ") " +
				"    order by t1.SectionID,t1.EditionID ";

			System.Data.OracleClient.OracleDataAdapter oda =
				new System.Data.OracleClient.OracleDataAdapter(strSql, Constants.IDS_CONNECTION);
			AddParameter(oda.SelectCommand, "pNewsID", m_strNewsID);
			AddParameter(oda.SelectCommand, "pMediaID", p_strMediaID);
			AddParameter(oda.SelectCommand, "pNewsDate", m_strNewsDate);
			foreach (System.Data.OracleClient.OracleParameter oParam in arParams)
				oda.SelectCommand.Parameters.Add(oParam);
			DataTable dt = new DataTable();
			oda.Fill(dt);

			return dt;
		}

		//--------------------------------
		// 本日変更記事の表示
		//-------------------------------- 
		private void LoadNotice()
		{
			string strSql = 
				"select nvl(NoticeValue,'') as NoticeValue from tNotice  " + 
				"where To_char(NewsDate,'yyyy/mm/dd') = :pNewsDate";

			m_sqlCmd.CommandText = strSql;
			m_sqlCmd.Parameters.Clear();
			AddParameter(m_sqlCmd, "pNewsDate", m_strNewsDate);
			m_sqlDR = m_sqlCmd.ExecuteReader();

			// Only the first matching notice is taken; with no row m_strNotice stays null.
			if (m_sqlDR.Read())
				m_strNotice = m_sqlDR["NoticeValue"].ToString().Trim();
			m_sqlDR.Close();

		}
		//--------------------------------
		// ビューデータの読み込み
		//-------------------------------- 
		public void LoadViewData(string p_strMediaID,
			string p_strSectionID,string p_strEditionID,int p_nProcessCount)
		{
			string strSql;
			// Column positions matter to AddNewsData: 0 PageID, 1 StyleName, 2 AdvertHeight, 3–6
			// PlaneC/M/Y/K, 7 ProcessID, 8 ReferProcessID, 9 GenreName, 10 BuildBasis, 11
			// CTPOutStatK. Ordering by PageID keeps each page's rows together.
			strSql =
				"select distinct t1.PageID PageID,t4.StyleName StyleName," +
				"t1.AdvertHeight AdvertHeight," +
				"decode(nvl(t3.PlaneC,'0'),'1','true','false') PlaneC, " +
				"decode(nvl(t3.PlaneM,'0'),'1','true','false') PlaneM, " +
				"decode(nvl(t3.PlaneY,'0'),'1','true','false') PlaneY, " +
				"decode(nvl(t3.PlaneK,'0'),'1','true','false') PlaneK, " +
				"rtrim(t5.ProcessID) ProcessID,rtrim(nvl(t5.ReferProcessID,' ')) ReferProcessID," +
				"rtrim(nvl(t2.GenreName,'(未定)')) GenreName, " +
				"nvl(t1.BuildBasis,'0') BuildBasis, " +
                "nvl(t1.CTPOutStatK,'0') CTPOutStatK " +
				"from tPages t1, " +
				"     mGenre t2, " +
				"     mColor t3, " +
				"     mStyle  t4, " +
				"     tPages t5 " +
				"where t1.NewsID = t2.NewsID(+)   and t1.MediaID = t2.MediaID(+)   and t1.GenreID = t2.GenreID(+) " +
				"  and t1.NewsID = t3.NewsID(+)   and t1.ColorID = t3.ColorID(+) " +
				"  and t1.NewsID = t4.NewsID(+)   and t1.MediaID = t4.MediaID(+)   and t1.StyleID = t4.StyleID(+) " +
				"  and t1.NewsID = t5.NewsID " +
				"  and t1.MediaID = t5.MediaID " +
				"  and t1.NewsID = t5.NewsID " +
				"  and t1.NewsDate = t5.NewsDate " +
				"  and t1.SectionID = t5.SectionID " +
				"  and t1.EditionID = t5.EditionID " +
				"  and t1.PageID = t5.PageID " +
				"  and ( (t1.GenreID <> '000' and t1.GenreID Is Not Null)  or " +
				"        (t1.GenreID = '000' and t1.ReferProcessID Is null ) ) " +
				"  and (t1.ProcessID = t5.ReferProcessID or t1.ProcessID = t5.ProcessID) " +
				"  and t1.NewsID = :pNewsID " +
				"  and t1.MediaID = :pMediaID " +
				"  and t1.NewsDate = :pNewsDate " +
				"  and t1.SectionID = :pSectionID " +
				"  and t1.EditionID = :pEditionID " +
				"  order by PageID ,ProcessID";

			m_sqlCmd.CommandText = strSql;
			m_sqlCmd.Parameters.Clear();
			AddParameter(m_sqlCmd, "pNewsID", m_strNewsID);
			AddParameter(m_sqlCmd, "pMediaID", p_strMediaID);
			AddParameter(m_sqlCmd, "pNewsDate", m_strNewsDate);
			AddParameter(m_sqlCmd, "pSectionID", p_strSectionID);
			AddParameter(m_sqlCmd, "pEditionID", p_strEditionID);
			m_sqlDR = m_sqlCmd.ExecuteReader();

			//SQLの結果をセットアップ（主に広告の縦サイズが入っているので合わせる
			AddNewsData(p_nProcessCount);
			m_sqlDR.Close();
		}

		//--------------------------------
		//  データの再構築
		//  ・１行２行の記事でビューの表示をあわすため
		//    広告の縦サイズを取得し足りないぶんを償う
		//--------------------------------
		private void AddNewsData(int p_nProcessCount)
		{
			// Builds one string per page from the open reader. The page's first row supplies all
			// 12 columns, and up to p_nProcessCount-1 further rows with the same PageID each add
			// columns 7–11. For example, with p_nProcessCount 3 and a page of two rows, the entry
			// has 12+5 = 17 fields. A null column adds an empty field.
			m_arNewsData.Clear();
			int i = 1;
			int n = 0; ;
			// The reader is always one row ahead: bRead tells whether the current row has yet to
			// be consumed, so the row that ends the inner loop begins the next entry.
			bool bRead = m_sqlDR.Read();
			while (bRead)
			{
				//１ページ目の１行目
				string strPageID = (string)m_sqlDR[0];
				string str = strPageID;
				for (n = 1; n < 12; n++)
				{
					str =  str + "," + m_sqlDR[n];
				}
				bRead = m_sqlDR.Read();
				//そのページの記事がp_nProcessCountより少ないとき（結果の終わりか次のページの行で止める）
				for (; i < p_nProcessCount && bRead && (string)m_sqlDR[0] == strPageID; i++)
				{

					// Later rows add only their per-process columns, because the page-level
					// columns 0–6 were taken from the first row.
					for (n = 7; n < 12; n++)
					{
						str = str + "," + m_sqlDR[n];
					}
					bRead = m_sqlDR.Read();

				}
				// The counter goes back to 1 so the next page again allows p_nProcessCount rows.
				i = 1;
                m_arNewsData.Add(str); 

			}
		}

		//--------------------------------
		// ページ アンロード処理
		//-------------------------------- 
		private void Page_Unload(object sender, System.EventArgs e)
		{
			//DB接続を閉じる
			m_sqlConn.Close();
		}

		#region Web フォーム デザイナで生成されたコード 
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: この ASP.NET Web フォーム デザイナ で必要です。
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
