/*
 * Lists the schedule of one NewsID and MediaID over a date range, which defaults to today through
 * fourteen days later. Page_Load opens one connection and one command that every helper reuses. It
 * first applies an optional section add or delete named by the Action field. It then reads the
 * media row so that LoadData knows which layout to build. LoadData fills m_arNewsData with one
 * comma-separated line per schedule row, or, for the special press interval, lines for every
 * calendar day through LoadPress. Page_Unload closes the connection.
 */
namespace PELMERIO
{
	using System;
	using System.Collections;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OracleClient;

	/// <summary>
	/// ScheduleListR の概要の説明です。
	/// </summary>
	public class ScheduleListR : System.Web.UI.Page
	{
		#region メンバー変数
		// データベースアクセスオブジェクト
		private OracleConnection	m_sqlConn;
		/// <summary>
		/// Shared by every query in the page; each helper replaces CommandText and clears
		/// Parameters before binding its own values.
		/// </summary>
		private OracleCommand		m_sqlCmd;
		/// <summary>
		/// Holds one open reader at a time: LoadInitialData closes it before LoadData reopens it,
		/// and LoadPress reads the reader LoadData left open.
		/// </summary>
		private OracleDataReader	m_sqlDR;
		#endregion

		#region メンバー変数
		/// <summary>
		/// One entry per output line, each a nine-field comma-separated string; empty days in the
		/// special layout carry eight empty fields after the date.
		/// </summary>
		public ArrayList m_arNewsData = new ArrayList();
		public string	m_strNewsID;
		public string	m_strMediaID;
		public string	m_strDateType;
		public string	m_strDateBegin;
		public string	m_strDateEnd;
		/// <summary>
		/// Set by LoadInitialData and tested by LoadData to choose between the per-row and the
		/// per-day layout.
		/// </summary>
		public string	m_strPressInterval;
		public string	m_strMediaName;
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
			m_strNewsID			= Request["NewsID"].Trim();
			m_strMediaID		= Request["MediaID"].Trim();
			m_strDateType		= Request["DateType"];
			m_strDateBegin		= ("" + Request["DateBegin"]).Trim();
			m_strDateEnd		= ("" + Request["DateEnd"]).Trim();

			// 日付
			DateTime	dtNow	= DateTime.Today;
			// Dates stay in yyyy/MM/dd form because LoadData compares them as text with to_char
			// output in the same pattern, and LoadPress parses them back with Convert.ToDateTime.
			if (m_strDateBegin == null || m_strDateBegin == "")
				m_strDateBegin	= dtNow.ToString("yyyy/MM/dd");
			if (m_strDateEnd == null || m_strDateEnd == "")
				m_strDateEnd	= dtNow.AddDays(14).ToString("yyyy/MM/dd");

			// フォームの処理
			string	strAction	= "" + Request["Action"];
			// The edit runs before the loads so the returned list already reflects the added or
			// removed section.
			if (strAction == Constants.IDN_SECTIONAPPEND)	// 版の追加
				AddSection();
			else if (strAction == Constants.IDN_SECTIONDELETE)	// 版の削除
				DeleteSection();

			// 初期データ取得
			LoadInitialData();

			// データ取得
			LoadData();
		}
		/// <summary>
		/// 版の追加
		/// </summary>
		private void AddSection()
		{
			string	strNewsDate		= Request["NewsDate"];
			// Copies the key of an existing schedule date and sets SectionID to the highest
			// current value plus one, two digits with the sign space trimmed, so a highest '03'
			// gives '04'; EditionID is the fixed constant. If the date has no schedule rows, the
			// grouped select returns nothing and no row is inserted.
			string	strSQL	= "insert into tSchedule   "
							+ "( NewsID,MediaID,NewsDate,SectionID,EditionID )  "
							+ "select NewsID,MediaID,NewsDate, "
							+ "		trim(to_char(max(SectionID)+1,'00')),'" + Constants.IDS_EDITIONID + "' "
							+ "from tSchedule t2 "
							+ "where t2.NewsID = :NewsID "
							+ "and t2.MediaID = :MediaID "
							+ "and t2.NewsDate = :NewsDate "
							+ "group by NewsID,MediaID,NewsDate ";
			m_sqlCmd.CommandText	= strSQL;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsID", m_strNewsID));
			m_sqlCmd.Parameters.Add(new OracleParameter("MediaID", m_strMediaID));
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsDate", (object)strNewsDate ?? DBNull.Value));
			m_sqlCmd.ExecuteNonQuery();
		}
		/// <summary>
		/// 版の削除
		/// </summary>
		private void DeleteSection()
		{
			string	strNewsDate		= Request["NewsDate"];
			string	strSectionID	= Request["SectionID"];
			string	strEditionID	= Request["EditionID"];
			string	strSQL	= "";

			// The same five bind values serve both deletes below, since both statements use
			// identical names.
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsID", m_strNewsID));
			m_sqlCmd.Parameters.Add(new OracleParameter("MediaID", m_strMediaID));
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsDate", (object)strNewsDate ?? DBNull.Value));
			m_sqlCmd.Parameters.Add(new OracleParameter("SectionID", (object)strSectionID ?? DBNull.Value));
			m_sqlCmd.Parameters.Add(new OracleParameter("EditionID", (object)strEditionID ?? DBNull.Value));

			strSQL	= "delete tSchedule "
					+ "where NewsID = :NewsID "
					+ "and MediaID = :MediaID "
					+ "and NewsDate = :NewsDate "
					+ "and SectionID = :SectionID "
					+ "and EditionID = :EditionID " ;
			m_sqlCmd.CommandText	= strSQL;
			m_sqlCmd.ExecuteNonQuery();
			
			// Pages are removed with the same key after the schedule row, so the section's page
			// rows go with it.
			strSQL	= "delete from tPages "
					+ "where NewsID = :NewsID "
					+ "and MediaID = :MediaID "
					+ "and NewsDate = :NewsDate "
					+ "and SectionID = :SectionID "
					+ "and EditionID = :EditionID " ;
			m_sqlCmd.CommandText	= strSQL;
			m_sqlCmd.ExecuteNonQuery();
		}
		/// <summary>
		/// データ取得
		/// </summary>
		public void LoadData()
		{
			// スケジュール取得
			string strSQL	= "select nvl(t1.NewsDate,'') NewsDate, "
							+ "		nvl(t1.SectionID,' ') SectionID,  nvl(t1.SeriesID,' ') SeriesID, "
							+ "		nvl(t1.EditionID,' ') EditionID,  "
							+ "		decode(nvl(t1.FixedID,'0'),'1','true','false')  FixedID,  "
							+ "		nvl(t1.SendStatus,' ')  SendStatus,  "
							+ "		nvl(t1.LockUser,' ')  LockUser,  "
							+ "		nvl(t1.PressName,' ') PressName,  "
							+ "		count(t3.PageID) PageCount,  "
							+ "		max(nvl(t2.LockUser,' ')) AdvLockUser  "
							+ "from tSchedule t1 , tPages t2, "
							+ "		(select * from tPages where ProcessID = 'A' ) t3 "
							+ "where t1.NewsID = t2.NewsID(+) "
							+ "  and t1.MediaID = t2.MediaID(+) "
							+ "  and t1.NewsDate = t2.NewsDate(+) "
							+ "  and t1.SectionID = t2.SectionID(+) "
							+ "  and t1.EditionID = t2.EditionID(+) "
							+ "  and t2.NewsID = t3.NewsID(+) "
							+ "  and t2.MediaID = t3.MediaID(+) "
							+ "  and t2.NewsDate = t3.NewsDate(+) "
							+ "  and t2.SectionID = t3.SectionID(+) "
							+ "  and t2.EditionID = t3.EditionID(+) "
							+ "  and t2.PageID = t3.PageID(+) "
							+ "  and t2.ProcessID  = t3.ProcessID(+) "
							+ "  and t1.NewsID=:NewsID "
							+ "  and t1.MediaID=:MediaID "
							+ "  and to_char(t1.NewsDate,'yyyy/mm/dd') >= :DateBegin "
							+ "  and to_char(t1.NewsDate,'yyyy/mm/dd') <= :DateEnd "
							+ "group by t1.NewsDate,t1.SectionID,t1.SeriesID,t1.EditionID, "
							+ "			t1.FixedID,t1.SendStatus,t1.LockUser,t1.PressName "
							+ "order by t1.NewsDate,t1.SectionID,t1.EditionID ";

			// Each schedule row is outer-joined to its pages and each page to its ProcessID 'A'
			// row, so PageCount counts only 'A' pages (0 when none) and AdvLockUser is the
			// greatest page lock user or a space. The to_char text comparison orders like the
			// dates because the pattern is fixed-width and zero-padded. Rows are sorted by date,
			// section and edition, which LoadPress relies on.
			m_sqlCmd.CommandText	= strSQL;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsID", m_strNewsID));
			m_sqlCmd.Parameters.Add(new OracleParameter("MediaID", m_strMediaID));
			m_sqlCmd.Parameters.Add(new OracleParameter("DateBegin", m_strDateBegin));
			m_sqlCmd.Parameters.Add(new OracleParameter("DateEnd", m_strDateEnd));
			m_sqlDR		= m_sqlCmd.ExecuteReader();

			// With the special interval, LoadPress consumes the reader instead of the loop below.
			if (m_strPressInterval == Constants.IDS_PRESSINTERVAL_SPECIAL)	// 特別編成
			{
				LoadPress();
			}
			else
			{
				while (m_sqlDR.Read())
				{
					// Fields are date, series, section, edition, page count, send status, fixed
					// flag, page lock user and schedule lock user; the date uses DateTime's
					// default current-culture text, not yyyy/MM/dd.
					string strValue	= "" + (DateTime)m_sqlDR["NewsDate"] + "," 
									+ "" + ((string)m_sqlDR["SeriesID"]).Trim() + "," 
									+ "" + ((string)m_sqlDR["SectionID"]).Trim() + "," 
									+ "" + ((string)m_sqlDR["EditionID"]).Trim() + "," 
									+ "" + Convert.ToInt32(m_sqlDR["PageCount"]) + "," 
									+ "" + ((string)m_sqlDR["SendStatus"]).Trim() + "," 
									+ "" + ((string)m_sqlDR["FixedID"]).Trim() + "," 
									+ "" + ((string)m_sqlDR["AdvLockUser"]).Trim() + "," 
									+ "" + ((string)m_sqlDR["LockUser"]).Trim() + "" ;
					m_arNewsData.Add(strValue);
				}
			}
			// Closed here for both branches, since LoadPress leaves the reader open.
			m_sqlDR.Close();
		}
		/// <summary>
		/// 特別編成データ取得
		/// </summary>
		private void LoadPress()
		{
			DateTime	dtDB	= Convert.ToDateTime(m_strDateBegin);
			// dtDE holds the date of the unconsumed reader row; it starts one day before the range
			// so an empty result never matches any day.
			DateTime	dtDE	= dtDB.AddDays(-1);
			if (m_sqlDR.Read()) dtDE	= ((DateTime)m_sqlDR["NewsDate"]);
			while (dtDB <= Convert.ToDateTime(m_strDateEnd))
			{
				string	strValue;
				// One day can emit several rows, because dtDB only advances once the next row has
				// another date. For a three-day range with two sections on the middle day, the
				// output is a blank first day, both sections of the second day, then a blank third
				// day.
				if (dtDB == dtDE)
				{
					strValue	= dtDB.ToString("yyyy/MM/dd") + "," 
									+ "" + ((string)m_sqlDR["PressName"]).Trim() + "," 
									+ "" + ((string)m_sqlDR["SectionID"]).Trim() + "," 
									+ "" + ((string)m_sqlDR["EditionID"]).Trim() + "," 
									+ "" + Convert.ToInt32(m_sqlDR["PageCount"]) + "," 
									+ "" + ((string)m_sqlDR["SendStatus"]).Trim() + "," 
									+ "" + ((string)m_sqlDR["FixedID"]).Trim() + "," 
									+ "" + ((string)m_sqlDR["AdvLockUser"]).Trim() + "," 
									+ "" + ((string)m_sqlDR["LockUser"]).Trim() + "" ;
					// When the reader runs out, dtDE moves to a day before dtDB, so no later day
					// matches and the loop only advances.
					if (m_sqlDR.Read())	dtDE	= ((DateTime)m_sqlDR["NewsDate"]);
					else				dtDE	= dtDE.AddDays(-1);
				}
				else
				{
					strValue	= dtDB.ToString("yyyy/MM/dd") + ",,,,,,,,";
				}
				m_arNewsData.Add(strValue);
				if (dtDB != dtDE)	dtDB	= dtDB.AddDays(1);
			}
		}
		/// <summary>
		/// 初期データ取得
		/// </summary>
		private void LoadInitialData()
		{
			// 媒体情報
			string	strSQL	= "select nvl(PressInterval,'" + Constants.IDS_PRESSINTERVAL_SPECIAL	+ "') PressInterval,  "
							+ "		nvl(MediaName,' ') MediaName  "
							+ "from mMedia "
							+ "where NewsID=:NewsID "
							+ " and MediaID=:MediaID ";
			// A null PressInterval comes back as the special interval, so such a media uses the
			// per-day layout.
			m_sqlCmd.CommandText	= strSQL;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsID", m_strNewsID));
			m_sqlCmd.Parameters.Add(new OracleParameter("MediaID", m_strMediaID));
			m_sqlDR		= m_sqlCmd.ExecuteReader();
			if (m_sqlDR.Read())
			{
				m_strPressInterval	= ((string)m_sqlDR["PressInterval"]).Trim();
				m_strMediaName		= ((string)m_sqlDR["MediaName"]).Trim();
			}
			else
			{
				// With no media row the interval is set empty and the media name to a fixed
				// not-found text.
				m_strPressInterval	= "";
				m_strMediaName		= "不明な媒体";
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
			this.Unload += new System.EventHandler(this.Page_Unload);
		}
		#endregion
	}
}
