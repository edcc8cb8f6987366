/*
 * Page listing every media item of one newspaper, along with how many regions each has. Page_Load
 * opens the Oracle connection, falls back to the default news ID when NID is blank, and reads the
 * news name. It then leaves a reader over the grouped media rows open in m_sqlDR for the rest of
 * the request. Page_Unload closes the connection.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.OracleClient;

namespace PELMERIO.ASPX.Master.mRegion
{
	/// <summary>
	/// mRegionMedia の概要の説明です。
	/// </summary>
	public class mRegionMedia : System.Web.UI.Page
	{
		public System.Data.OracleClient.OracleConnection m_sqlConn;
		private System.Data.OracleClient.OracleCommand m_sqlCmd;
		public System.Data.OracleClient.OracleDataReader m_sqlDR;
		public string m_strNewsID, m_strNewsName;

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection( Constants.IDS_CONNECTION );
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			m_strNewsID = Request["NID"];
			if ( m_strNewsID==null || m_strNewsID.Trim() == "" )
				m_strNewsID = Constants.IDS_NEWSID;

			string strSQL;
			// ExecuteScalar returns only the first column of the first row, so DeviceID is
			// selected but never read.
			strSQL = "select nvl(NewsName,' '),DeviceID from mNewsName where NewsID=:pNewsID ";
			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.Parameters.Add( new OracleParameter( "pNewsID", m_strNewsID ) );
			m_strNewsName = (string) m_sqlCmd.ExecuteScalar();

			// The (+) outer join keeps media items that have no regions, and count(t2.RegionID)
			// gives them 0 because it counts only non-null IDs. decode maps codes '01' to '03' to
			// labels; a null interval becomes '00' and gets the final default label.
			strSQL = "select t1.MediaID,rtrim(nvl(t1.MediaName,' ')) MediaName, " +
				" decode(nvl(t1.PressInterval,'00'),'01','日刊','02','週刊','03','月刊','不定期（特集）') PressInterval, " +
				" nvl(t1.StageCount,0) StageCount,  count(t2.RegionID) RegionCount  " +
				" from mMedia t1 ,mRegion t2  " +
				" where t1.NewsID=:pNewsID  and t1.NewsID=t2.NewsID(+)  and t1.MediaID=t2.MediaID(+)  " +
				" group by t1.MediaID,MediaName,PressInterval,StageCount  order by t1.MediaID ";
			m_sqlCmd.CommandText = strSQL;
			// pNewsID, added for the query above, is still bound and serves this query too.
			m_sqlDR = m_sqlCmd.ExecuteReader();
		}

		private void Page_Unload(object sender, System.EventArgs e)
		{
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
