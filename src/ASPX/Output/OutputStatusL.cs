/*
 * Page that loads the default newspaper's name and its media list through SqlClient. Page_Load
 * reads the name over m_sqlConn. When no row is found, it stores an error message in Session and
 * leaves m_dtMedia null. Otherwise it fills m_dtMedia with MediaID and MediaName rows, ordered by
 * ListOrder and then MediaID. Page_Unload closes m_sqlConn.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace PELMERIO
{
	/// <summary>
	/// OutputStatusL の概要の説明です
	/// </summary>
	public class OutputStatusL : System.Web.UI.Page
	{
		private System.Data.SqlClient.SqlConnection	m_sqlConn;
		private System.Data.SqlClient.SqlCommand	m_sqlCmd;
		private System.Data.SqlClient.SqlDataReader	m_sqlDR;
		/// <summary>
		/// The ID is fixed to the default from Constants; no request value changes it.
		/// </summary>
		public string m_strNewsID = Constants.IDS_NEWSID;
		public string m_strNewsName;
		public System.Data.DataTable m_dtMedia;

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new SqlConnection( Constants.IDS_CONNECTION );
			m_sqlCmd = new SqlCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			string strSQL;
			strSQL = "select IsNull(NewsName,'') as NewsName from mNewsName " +
				" where NewsID='"+Constants.IDS_NEWSID+"' ";
			m_sqlCmd.CommandText = strSQL;
			m_sqlDR = m_sqlCmd.ExecuteReader();
			// With no matching row, m_strNewsName and m_dtMedia both stay null, so the page's
			// markup has to handle that case.
			if ( !m_sqlDR.Read() ) 
			{
				m_sqlDR.Close();
				Session["ErrorMessage"] = "紙名情報を取得できませんでした｡";
			}
			else
			{
				// IsNull turns a null NewsName into an empty string, so this cast does not fail on
				// DBNull.
				m_strNewsName = (string) m_sqlDR["NewsName"];
				m_sqlDR.Close();

				strSQL = "select MediaID,MediaName from mMedia " +
					" where NewsID='"+Constants.IDS_NEWSID+"' " +
					" order by ListOrder,MediaID ";
				// Built from the connection string, the adapter uses a connection of its own,
				// separate from m_sqlConn.
				SqlDataAdapter da = new SqlDataAdapter(strSQL, Constants.IDS_CONNECTION );
				m_dtMedia = new DataTable();
				da.Fill(m_dtMedia);
			}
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
