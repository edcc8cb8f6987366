/*
 * Edits four trigger path settings in mSystemInfo: Margin and Guideline under TriggerSavePath, and
 * DateNM and PageNM under TriggerNMTablePath. A request without ACT reads them into public fields
 * for the form. A request with ACT updates each from its text box, clears the news ID's lock
 * columns in mNewsName, then closes the window through the opener's goBack. The updates run one by
 * one with no transaction. The connection is opened in Page_Load and closed in Page_Unload.
 */
namespace PELMERIO.ASPX.Master.mNewsName
{
	using System;
	using System.Data.OracleClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class mTrigger : System.Web.UI.Page
	{
		public OracleConnection m_sqlConn;   
		private OracleCommand  m_sqlCmd;
		public OracleDataReader  m_sqlDR; 

		public string m_strNewsID;

		/// <summary>
		/// Filled only on a read request; trimmed, so a NULL setting becomes an empty string.
		/// </summary>
		public string m_strMarginPath;
		public string m_strGuidePath;
		public string m_strDateNMTable;
		public string m_strPageNMTable;

		//************************************************************
		//***	画面ロード  *******************************************
		//************************************************************
		private void Page_Load(System.Object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection( Constants.IDS_CONNECTION );

			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;

			m_sqlConn.Open();

	        m_strNewsID = Request["NID"] ;
   	        // A missing or blank NID falls back to Constants.IDS_NEWSID.
   	        if( m_strNewsID == null || m_strNewsID.Trim() == "" ) m_strNewsID = Constants.IDS_NEWSID ;

			String		l_strSet ;
			
   	        l_strSet = Request["ACT"] ;
			// A missing ACT shows the current values; any ACT value saves.
			if( l_strSet == null )
			{
	            // A missing entry row makes ExecuteScalar return null, and the Trim call then
	            // throws out of Page_Load.
	            m_sqlCmd.CommandText = "select nvl(ValueString,' ') ValueString from mSystemInfo " +
	                                 " where SectionName='TriggerSavePath' and EntryName='Margin'" ;
		        m_strMarginPath = ( (string)m_sqlCmd.ExecuteScalar() ).Trim () ;

	            m_sqlCmd.CommandText = "select nvl(ValueString,' ') ValueString from mSystemInfo " +
	                                 " where SectionName='TriggerSavePath' and EntryName='Guideline'" ;
		        m_strGuidePath = ( (string)m_sqlCmd.ExecuteScalar() ).Trim () ;
        
	            m_sqlCmd.CommandText = "select nvl(ValueString,' ') ValueString from mSystemInfo " +
	                                 " where SectionName='TriggerNMTablePath' and EntryName='DateNM'" ;
		        m_strDateNMTable = ( (string)m_sqlCmd.ExecuteScalar() ).Trim () ;

	            m_sqlCmd.CommandText = "select nvl(ValueString,' ') ValueString from mSystemInfo " +
	                                 " where SectionName='TriggerNMTablePath' and EntryName='PageNM'" ;
		        m_strPageNMTable = ( (string)m_sqlCmd.ExecuteScalar() ).Trim () ;
			}
			else
			{
	            // An update on a missing entry row matches zero rows without error; an absent text
	            // box stores NULL.
	            l_strSet = "update mSystemInfo set ValueString=:pValue  where SectionName='TriggerSavePath' and EntryName='Margin'  " ;
	            m_sqlCmd.CommandText = l_strSet ;
				m_sqlCmd.Parameters.Clear () ;
				AddParam( "pValue", Request["txtMarginPath"] ) ;
			    m_sqlCmd.ExecuteNonQuery () ;
	            l_strSet = "update mSystemInfo set ValueString=:pValue  where SectionName='TriggerSavePath' and EntryName='Guideline'  " ;
	            m_sqlCmd.CommandText = l_strSet ;
				m_sqlCmd.Parameters.Clear () ;
				AddParam( "pValue", Request["txtGuidePath"] ) ;
			    m_sqlCmd.ExecuteNonQuery () ;
	            l_strSet = "update mSystemInfo set ValueString=:pValue  where SectionName='TriggerNMTablePath' and EntryName='DateNM'  " ;
	            m_sqlCmd.CommandText = l_strSet ;
				m_sqlCmd.Parameters.Clear () ;
				AddParam( "pValue", Request["txtDateNMTable"] ) ;
			    m_sqlCmd.ExecuteNonQuery () ;
	            l_strSet = "update mSystemInfo set ValueString=:pValue  where SectionName='TriggerNMTablePath' and EntryName='PageNM'  " ;
	            m_sqlCmd.CommandText = l_strSet ;
				m_sqlCmd.Parameters.Clear () ;
				AddParam( "pValue", Request["txtPageNMTable"] ) ;
			    m_sqlCmd.ExecuteNonQuery () ;

				// Clears the lock columns for this news ID only after the four settings are
				// written.
				l_strSet = "update mNewsName" +
				           "  set LockUser='',LockTime='',LockAddr=''" +
		                   "  where NewsID=:pNewsID " ;
			    m_sqlCmd.CommandText = l_strSet ;
				m_sqlCmd.Parameters.Clear () ;
				AddParam( "pNewsID", m_strNewsID ) ;
		        m_sqlCmd.ExecuteNonQuery () ;

				// Tells the opener to go back, closes this window, and ends the response.
				Response.Write ( " <script language='jscript'>window.opener.goBack();window.close();</script>" );
				Response.End ();
			}
		}

		//************************************************************
		//***	画面アンロード ***  *******************************************
		//************************************************************
		private void Page_Unload(object sender, System.EventArgs e)
		{
			m_sqlConn.Close() ;
		}

		//************************************************************
		//***	パラメータ追加  *******************************************
		//************************************************************
		private void AddParam( string name, string value )
		{
			// Binds as OracleType.Char; null becomes DBNull.Value so the column receives SQL NULL.
			OracleParameter l_param = new OracleParameter( name, OracleType.Char ) ;
			l_param.Value = ( value == null ) ? (object)DBNull.Value : value ;
			m_sqlCmd.Parameters.Add( l_param ) ;
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN(Web Form Designer で Web フォームを使用する場合、この呼び出しが必要です)
			//
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		///	デザイナ サポートに必要なメソッドです。このメソッドの内容を
		///	コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{    
			// 画面ロードデリゲート
			this.Load += new System.EventHandler(Page_Load);
			// 画面アンロードデリゲート
			this.Unload += new System.EventHandler(Page_Unload);
		}
		#endregion
	}
}
