/*
 * Lists the media of one news record. It loads the news name, then leaves m_sqlDR open over each
 * media's ID, name and a press-interval label. An empty NID falls back to the default news ID, and
 * the connection is closed in Page_Unload.
 */
using System;
using System.Data.OracleClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PELMERIO.ASPX.Master.mCalendar
{
	/// <summary>
	/// mCalendarMedia の概要の説明です。
	/// </summary>
	public class mCalendarMedia : System.Web.UI.Page
	{
		private OracleConnection			m_sqlConn;
		private OracleCommand				m_sqlCmd;
		public OracleDataReader				m_sqlDR;
		public String						m_strNewsID;
		public String						m_strNewsName;

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection=m_sqlConn;
			m_sqlConn.Open();
			m_strNewsID=Request["NID"];
			if(m_strNewsID == null || m_strNewsID.Trim() == "") m_strNewsID = Constants.IDS_NEWSID;

			m_sqlCmd.CommandText	= "select nvl(NewsName,' '),DeviceID from mNewsName"
				+" where NewsID=:NewsID";
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(Param("NewsID", m_strNewsID));
			// Only the first column, NewsName, is kept; an unknown NewsID gives null.
			m_strNewsName			=(String)m_sqlCmd.ExecuteScalar();

			// decode maps '01', '02' and '03' to 日刊, 週刊 and 月刊. Any other value, including a null
			// turned into '00', becomes 不定期. Grouping by ID, name and interval folds identical
			// rows into one.
			m_sqlCmd.CommandText	= 
				"select t1.MediaID"
				+ ",nvl(t1.MediaName,' ') MediaName"
				+ ", decode(nvl(PressInterval,'00') "
				+ ",'01','日刊','02','週刊','03','月刊','不定期') PressInterval "
				+" from mMedia t1 "
				+" where t1.NewsID=:NewsID"
				+" group by t1.MediaID,MediaName,PressInterval ";
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(Param("NewsID", m_strNewsID));
			m_sqlDR					=m_sqlCmd.ExecuteReader();
		}

		private static OracleParameter Param(string p_strName, string p_strValue)
		{
			// Binds the value as Char and turns null into DBNull.
			OracleParameter prm = new OracleParameter(p_strName, OracleType.Char);
			if(p_strValue == null) prm.Value = DBNull.Value;
			else prm.Value = p_strValue;
			return prm;
		}

		private void Page_Unload(object sender, System.EventArgs e)
		{
			// Ends the reader opened in Page_Load along with the connection.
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
