/*
 * Fetches the header details for one selected issue. Page_Load opens a connection for the request,
 * reads the paper, media, issue date, section and edition, and calls LoadData. LoadData runs three
 * lookups in order on the shared m_sqlCmd. Each lookup needs the one before it to succeed: the
 * first missing row writes its own message to Session["ErrorMessage"] and stops, leaving the later
 * name or series fields null. Page_Unload closes the connection.
 */
using System;
using System.Data.OracleClient;

namespace PELMERIO
{
	public class BasisListL : System.Web.UI.Page
	{
		//-<EVENTS id="EVENT-PAGE-LOAD">

		//SQLサーバとの接続変数
		private OracleConnection m_sqlConn;
		private OracleCommand m_sqlCmd;
		private OracleDataReader m_sqlDR;

		public string m_strNewsID;			// 紙ID
		public string m_strNewsName;        // 紙名
		public string m_strMediaID;         // 媒体ID
		public string m_strMediaName;       // 媒体名
		public string m_strNewsDate;		// 選択された発行日
		public DateTime m_dtNewsDate;		// 選択された発行日
		public string m_strSectionID;       // 選択された版ID
		public string m_strEditionID;       // 選択された地域面ID
		public string m_strDateType;        // 発行日種別
		public string m_strDateBegin;		// 検索対象発行日範囲開始
		public string m_strDateEnd;			// 検索対象発行日範囲終了
		public string m_strPressDate;
		public string m_strSeriesID;        // 版連番

		private void Page_Load(object sender, System.EventArgs e)
		{
			// ユーザ業務処理

			m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection=m_sqlConn;
			m_sqlConn.Open();

			m_strNewsID=Request["NewsID"];
			m_strMediaID=Request["MediaID"];
			m_strNewsDate=Request["NewsDate"];
			// Convert.ToDateTime parses with the current culture; a missing NewsDate gives
			// DateTime.MinValue, and an unparsable one throws FormatException.
			m_dtNewsDate=Convert.ToDateTime(m_strNewsDate);
			m_strSectionID=Request["SectionID"];
			m_strEditionID=Request["EditionID"];

			m_strDateType=Request["DateType"];
			m_strDateBegin=Request["DateBegin"];
			m_strDateEnd= Request["DateEnd"];

			LoadData();
		}

		private void LoadData()
		{
			string strSQLMain;
			bool find;

			//----------------------------------
			// 紙名情報取得
			//----------------------------------
			strSQLMain = "select nvl(NewsName,' ') as NewsName,"
				+ "nvl(DateType,' ') as DateType from mNewsName "
				+ " where NewsID=:NewsID ";
			m_sqlCmd.CommandText = strSQLMain;
			m_sqlCmd.Parameters.Clear();
			// An absent request value is bound as DBNull.Value, which matches no row, so the
			// lookup falls into its error branch instead of throwing.
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsID", (object)m_strNewsID ?? DBNull.Value));
			m_sqlDR = m_sqlCmd.ExecuteReader();
			find = m_sqlDR.Read();
			if (!find)
			{
				m_sqlDR.Close();
				Session["ErrorMessage"]="紙名情報を取得できませんでした｡";
				return ;
			}

			// nvl turns a NULL name into a single space, so this cast never sees DBNull.
			m_strNewsName=(string)m_sqlDR["NewsName"];
			m_sqlDR.Close();

			//----------------------------------
			// 媒体情報取得
			//----------------------------------
			strSQLMain = "select MediaID,nvl(MediaName,' ') MediaName"
				+ " from mMedia "
				+ " where NewsID=:NewsID "
				+ "  and MediaID=:MediaID ";
			m_sqlCmd.CommandText = strSQLMain;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsID", (object)m_strNewsID ?? DBNull.Value));
			m_sqlCmd.Parameters.Add(new OracleParameter("MediaID", (object)m_strMediaID ?? DBNull.Value));
			m_sqlDR = m_sqlCmd.ExecuteReader();
			find = m_sqlDR.Read();
			if (!find)
			{
				m_sqlDR.Close();
				Session["ErrorMessage"]="媒体名情報を取得できませんでした｡";
				return ;
			}
			// The media row must match both NewsID and MediaID, and its name is space-filled by
			// nvl like the paper name.
			m_strMediaName=(string)m_sqlDR["MediaName"];
			m_sqlDR.Close();

			// 予定表読込
			strSQLMain = "select nvl(SeriesID,'') as SeriesID "
				+ " from tSchedule "
				+ " where NewsID=:NewsID "
				+ "  and MediaID=:MediaID "
				+ "  and NewsDate=:NewsDate "
				+ "  and SectionID=:SectionID "
				+ "  and EditionID=:EditionID ";

			m_sqlCmd.CommandText = strSQLMain;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsID", (object)m_strNewsID ?? DBNull.Value));
			m_sqlCmd.Parameters.Add(new OracleParameter("MediaID", (object)m_strMediaID ?? DBNull.Value));
			// NewsDate is bound as the raw request string, not as the parsed m_dtNewsDate.
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsDate", (object)m_strNewsDate ?? DBNull.Value));
			m_sqlCmd.Parameters.Add(new OracleParameter("SectionID", (object)m_strSectionID ?? DBNull.Value));
			m_sqlCmd.Parameters.Add(new OracleParameter("EditionID", (object)m_strEditionID ?? DBNull.Value));
			m_sqlDR = m_sqlCmd.ExecuteReader();
			// Only the first matching schedule row is read; a missing row stops with its own
			// message, and m_strSeriesID stays null.
			find = m_sqlDR.Read();
			if(!find)
			{
				m_sqlDR.Close();
				Session["ErrorMessage"]="予定表テーブルの読込に失敗しました。";
				return;
			}
			// ToString turns a DBNull SeriesID into an empty string, where a string cast would
			// throw.
			m_strSeriesID = m_sqlDR["SeriesID"].ToString();
			m_sqlDR.Close();


		}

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
