/*
 * Page for editing two image path settings and releasing the news row's lock columns. Page_Load
 * opens the Oracle connection that Page_Unload closes, and every statement runs through the one
 * shared command. When ACT is present, the posted txtBottomPath and txtInnerPath values overwrite
 * the BottomAdvert and InnerAdvert rows of mSystemInfo. The lock columns of the mNewsName row are
 * then blanked, and a script calls the opener's goBack and closes the window before the response
 * ends. Without ACT, both stored paths are read, trimmed, into public fields.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.OracleClient;


namespace PELMERIO.ASPX.Master.mNewsName
{
	/// <summary>
	/// mEdigazou の概要の説明です。
	/// </summary>
	public class mEdigazou : System.Web.UI.Page
	{
		public System.Data.OracleClient.OracleConnection m_sqlConn;
		private System.Data.OracleClient.OracleCommand m_sqlCmd;
		public System.Data.OracleClient.OracleDataReader m_sqlDR;
		public string m_strBottomPath, m_strInnerPath;
		public string m_strNewsID;

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection( Constants.IDS_CONNECTION );
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			m_strNewsID = Request["NID"];
			// A missing or blank NID falls back to the default news ID in Constants.
			if ( m_strNewsID==null || m_strNewsID.Trim() == "" )
				m_strNewsID = Constants.IDS_NEWSID;

			// Action実施
			string strSQL;
			string sAct = Request["ACT"];
			// Only the presence of ACT is checked, so any value, even an empty one, triggers the
			// save.
			if ( sAct != null )
			{
				strSQL = "update mSystemInfo set ValueString=:pBottomPath  " +
					     " where SectionName='ImagePath' and EntryName='BottomAdvert'  ";
				m_sqlCmd.CommandText = strSQL;
				// The command is reused for every statement, so the parameters are cleared first;
				// otherwise the names bound for earlier statements would pile up.
				m_sqlCmd.Parameters.Clear();
				AddParameter( "pBottomPath", Request["txtBottomPath"] );
				m_sqlCmd.ExecuteNonQuery();

				strSQL = "update mSystemInfo set ValueString=:pInnerPath  " +
					" where SectionName='ImagePath' and EntryName='InnerAdvert'  ";
				m_sqlCmd.CommandText = strSQL;
				m_sqlCmd.Parameters.Clear();
				AddParameter( "pInnerPath", Request["txtInnerPath"] );
				m_sqlCmd.ExecuteNonQuery();
								
				strSQL = "update mNewsName  set LockUser='',LockTime='',LockAddr=''  " +
					" where NewsID=:pNewsID ";
				m_sqlCmd.CommandText = strSQL;
				m_sqlCmd.Parameters.Clear();
				AddParameter( "pNewsID", m_strNewsID );
				m_sqlCmd.ExecuteNonQuery();

				Response.Write(" <script language='jscript'>window.opener.goBack();window.close();</script>");
				// Response.End stops the page here, so the select queries below run only when ACT
				// is absent.
				Response.End();
			}

			// nvl turns a null ValueString into one space, so the cast and Trim give an empty
			// string; when no row matches, ExecuteScalar returns null and Trim throws.
			strSQL = "select nvl(ValueString,' ') ValueString from mSystemInfo  where SectionName='ImagePath' and EntryName='BottomAdvert'";
			m_sqlCmd.CommandText = strSQL;
			m_strBottomPath = ((string) m_sqlCmd.ExecuteScalar()).Trim();

			strSQL = "select nvl(ValueString,' ') ValueString from mSystemInfo  where SectionName='ImagePath' and EntryName='InnerAdvert'";
			m_sqlCmd.CommandText = strSQL;
			m_strInnerPath = ((string) m_sqlCmd.ExecuteScalar()).Trim();
		}

		private void AddParameter( string p_strName, object p_objValue )
		{
			// A null value, such as a form field missing from the request, is sent as DBNull.Value
			// and stored as a database null.
			m_sqlCmd.Parameters.Add( new OracleParameter( p_strName, p_objValue == null ? DBNull.Value : p_objValue ) );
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
