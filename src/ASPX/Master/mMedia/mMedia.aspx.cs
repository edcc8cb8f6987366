/*
 * Loads the data for the media list of one news ID: its name, the next free media ID and a reader
 * over its mMedia rows. NID falls back to the configured default when it is missing or blank. All
 * queries share one command and one connection, which stays open until Page_Unload. The reader is
 * left open after Page_Load so the page can read it while rendering.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OracleClient;

namespace PELMERIO.ASPX.Master.mMedia
{
	/// <summary>
	/// mMedia 的摘要描述。
	/// </summary>
	public class mMedia : System.Web.UI.Page
	{
		public OracleConnection m_sqlConn;
		private OracleCommand m_sqlCmd;
		public OracleDataReader m_sqlDR;
		
		public string m_strNewsID;
		public string m_strNewsName;
		public int m_nNewMediaID;

		/// <summary>
		/// Clears the command's parameters and binds only NewsID; each of the three queries calls
		/// it before it runs.
		/// </summary>
		private void SetNewsIDParameter ()
		{
			m_sqlCmd.Parameters.Clear () ;
			m_sqlCmd.Parameters.Add ( new OracleParameter ( "NewsID", m_strNewsID ) ) ;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection ( Constants.IDS_CONNECTION ) ;

			m_sqlCmd = new OracleCommand () ;
			m_sqlCmd.Connection = m_sqlConn ;
			m_sqlConn.Open () ;

			m_strNewsID = Request["NID"];
			if (m_strNewsID == null || m_strNewsID.Trim () == "") 
				m_strNewsID = Constants.IDS_NEWSID;

			m_sqlCmd.CommandText = "select nvl(NewsName,' '),DeviceID from mNewsName " +
				"where NewsID=:NewsID " ;
			SetNewsIDParameter () ;
			// ExecuteScalar returns just the first column, so DeviceID is fetched but ignored
			// here.
			m_strNewsName = ( string ) m_sqlCmd.ExecuteScalar () ;

			// Suggests the next ID as the highest existing one plus 1. Example: IDs 1, 2 and 5
			// give 6; with no rows, nvl turns the null max into 0, which gives 1.
			m_sqlCmd.CommandText = "select nvl(max(MediaID),0) + 1 " +
                       " from mMedia " +
                       " where NewsID=:NewsID " ;
			SetNewsIDParameter () ;
			m_nNewMediaID = Convert.ToInt32 ( m_sqlCmd.ExecuteScalar () ) ;

			// decode maps PressInterval codes 01, 02 and 03 to their labels; any other code, and
			// NULL (turned into '00' by nvl), gets the fourth label.
			m_sqlCmd.CommandText = "select MediaID,rtrim(nvl(MediaName,' ')) MediaName,ProcessCount,StageCount,nvl(External2ID,' ') External2ID," +
	                       "decode(nvl(PressInterval,'00') ,'01','日刊','02','週刊','03','月刊','不定期') PressInterval " +
		                   " from mMedia " +
		                   " where NewsID=:NewsID " ;
			SetNewsIDParameter () ;
			// The reader is not closed here; Page_Unload only closes the connection.
			m_sqlDR = m_sqlCmd.ExecuteReader () ;
		}

		private void Page_Unload(object sender, System.EventArgs e)
		{
			m_sqlConn.Close ();
		}


		#region Web Form 設計員產生的程式碼
		override protected void OnInit(EventArgs e)
		{
			// 顯示設計工具所需的 CODEGEN: 呼叫。
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改這個方法
		/// 的內容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Unload += new System.EventHandler(this.Page_Unload);
		}
		#endregion
	}
}
