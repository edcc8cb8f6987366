/*
 * Loads every mMedia row of the requested news ID, ordered by MediaID, into m_dtMedia, and keeps
 * the NI, MI, DT, DB and DE request values in public fields. The adapter fills the table through
 * its own connection from the connection string; m_sqlConn is opened here and closed again in
 * Page_Unload.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OracleClient;

namespace PELMERIO.ASPX.OutputStatus
{
	/// <summary>
	/// OutputStatusL の概要の説明です。
	/// </summary>
	public class OutputStatusL : System.Web.UI.Page
	{
		OracleConnection		m_sqlConn;
		OracleCommand			m_sqlCmd;
		
		public	string	m_strNewsID;
		public	string	m_strMediaID;
		public	string	m_strDateType;
		public	string	m_strDateBegin;
		public	string	m_strDateEnd;

		public DataTable		m_dtMedia;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Db Connection open
			m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			m_strNewsID = Request["NI"];
			m_strMediaID = Request["MI"];
			m_strDateType = Request["DT"];
			m_strDateBegin = Request["DB"];
			m_strDateEnd = Request["DE"];

			// 媒体データ取得
			string strSQL = "select MediaID,nvl(MediaName,' ') MediaName"
							+ " from mMedia "
							+ " where NewsID=:NewsID"
							+ "  order by MediaID ";
			OracleDataAdapter	da = new OracleDataAdapter(strSQL, Constants.IDS_CONNECTION);
			OracleParameter param = da.SelectCommand.Parameters.Add("NewsID", OracleType.VarChar);
			// A missing NI is bound as DBNull, and because an equality test with NULL matches
			// nothing, m_dtMedia then comes back with no rows.
			param.Value = (m_strNewsID == null) ? (object)DBNull.Value : m_strNewsID;
			m_dtMedia = new DataTable();
			da.Fill(m_dtMedia);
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
