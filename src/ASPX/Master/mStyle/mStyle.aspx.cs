/*
 * Loads the data for the style list of one news ID and media ID: the news and media names, the
 * next free style ID, and every style row ordered by StyleID in a DataTable. The first three
 * values come from one shared command on a connection that stays open until Page_Unload. The table
 * is filled by a separate data adapter.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OracleClient;

namespace PELMERIO.ASPX.Master.mStyle
{
	/// <summary>
	/// mStyle 的摘要描述。
	/// </summary>
	public class mStyle : System.Web.UI.Page
	{
		private OracleConnection m_sqlConn;
		private OracleCommand m_sqlCmd;
		public string m_strNewsID;
		public string m_strNewsName;
		public string m_strMediaID;
		public string m_strMediaName;
		public int m_nNewStyleID;
		public DataTable m_dtStyle;

		/// <summary>
		/// Static, so it can bind parameters on any command, both the shared one and the adapter's
		/// select command.
		/// </summary>
		private static void AddParameter ( OracleCommand cmd, string strName, string strValue )
		{
			if ( strValue == null )
				cmd.Parameters.Add ( new OracleParameter ( strName, DBNull.Value ) ) ;
			else
				cmd.Parameters.Add ( new OracleParameter ( strName, strValue ) ) ;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection ( Constants.IDS_CONNECTION ) ;

			m_sqlCmd = new OracleCommand () ;
			m_sqlCmd.Connection = m_sqlConn ;
			m_sqlConn.Open () ;

			m_strNewsID = Request["NID"];
			m_strMediaID = Request["MID"];

			// ExecuteScalar keeps only the first column, so DeviceID is ignored; if no news row
			// matches, the name is null.
			m_sqlCmd.CommandText = "select nvl(NewsName,' '),DeviceID from mNewsName " +
				"where NewsID=:NewsID " ;
			m_sqlCmd.Parameters.Clear () ;
			AddParameter ( m_sqlCmd, "NewsID", m_strNewsID ) ;
			m_strNewsName = ( string ) m_sqlCmd.ExecuteScalar () ;

			m_sqlCmd.CommandText = "select nvl(MediaName,' ') from mMedia " +
				"where NewsID=:NewsID and MediaId = :MediaID ";
			m_sqlCmd.Parameters.Clear () ;
			AddParameter ( m_sqlCmd, "NewsID", m_strNewsID ) ;
			AddParameter ( m_sqlCmd, "MediaID", m_strMediaID ) ;
			m_strMediaName = (string) m_sqlCmd.ExecuteScalar () ;

			// Next style ID within this media. Example: styles 1 to 3 give 4; no styles give
			// nvl(null,0)+1 = 1.
			m_sqlCmd.CommandText = "select nvl(max(StyleID),0) + 1 " +
                       " from mStyle " +
                       " where NewsID= :NewsID " +
                       "   and MediaID= :MediaID " ;
			m_sqlCmd.Parameters.Clear () ;
			AddParameter ( m_sqlCmd, "NewsID", m_strNewsID ) ;
			AddParameter ( m_sqlCmd, "MediaID", m_strMediaID ) ;
			m_nNewStyleID = Convert.ToInt32 ( m_sqlCmd.ExecuteScalar () ) ;


			// decode marks the default style with a ◎ and leaves the other rows empty.
			string strSQL = "select StyleID, StyleName, ShortName, decode( nvl(IsDefault,'0'),'1','◎','') " +
					" IsDefault " +
					" from mStyle " +
					" where NewsID=:NewsID " +
					"   and MediaID = :MediaID " +
					" order by StyleID " ;
			OracleDataAdapter da;
			// The adapter builds its own connection from the connection string, and Fill opens and
			// closes it, so it does not use m_sqlConn.
			da = new OracleDataAdapter ( strSQL, Constants.IDS_CONNECTION );
			AddParameter ( da.SelectCommand, "NewsID", m_strNewsID ) ;
			AddParameter ( da.SelectCommand, "MediaID", m_strMediaID ) ;

			m_dtStyle = new DataTable () ;
			// The table is filled in full and the connection released, so rendering needs no open
			// reader.
			da.Fill ( m_dtStyle ) ;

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
