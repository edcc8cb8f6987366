/*
 * Edits the schedule-send settings for one news ID. A request without ACT reads seven
 * ScheduleSendInfo entries from mSystemInfo and up to two mDevice rows into public fields. A
 * request with ACT writes the posted form values back, replaces device rows 01 and 02, and clears
 * the news ID's lock columns, all in one transaction. Every statement runs on the single command
 * m_sqlCmd, and AddParam rebuilds its parameters before each one. The connection opened in
 * Page_Load is closed in Page_Unload.
 */
namespace PELMERIO.ASPX.Master.mNewsName
{
	using System;
	using System.Data;
	using System.Data.OracleClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class mScheduleSendInfo : System.Web.UI.Page
	{
		/// <summary>
		/// Opened in Page_Load and closed in Page_Unload; every statement of the request runs on it
		/// through m_sqlCmd.
		/// </summary>
		public OracleConnection m_sqlConn;   
		private OracleCommand  m_sqlCmd;
		public OracleDataReader  m_sqlDR; 

		/// <summary>
		/// News ID taken from NID, or Constants.IDS_NEWSID when NID is missing or blank; it keys
		/// the mDevice and mNewsName statements.
		/// </summary>
		public string m_strNewsID;
	    /// <summary>
	    /// ScheduleSendInfo settings, filled only on a read request; each is trimmed, so a NULL
	    /// value in the table arrives here as an empty string.
	    /// </summary>
	    public string m_strFileQue;
   		public string m_strQuePath;
	    public string m_strFileName;
   		public string m_strFTPServer;
	    public string m_strUserID;
   		public string m_strPassword;
	    public string m_strSubFolder;
		
   		/// <summary>
   		/// Values of the first mDevice row in DeviceID order, or all empty strings when the news ID
   		/// has no device row.
   		/// </summary>
   		public string m_strDeviceName1;
	    public string m_strPSSendQueue1;
   		public string m_strPSServer1;
	    public string m_strPSUserID1;
   		public string m_strPSPassword1;
   		public string m_strSubFolderColor1;
   		public string m_strSubFolderMono1;
   		public string m_strSubFolderSpot1;

   		/// <summary>
   		/// The same set for the second mDevice row; a third or later row is never read.
   		/// </summary>
   		public string m_strDeviceName2;
	    public string m_strPSSendQueue2;
   		public string m_strPSServer2;
	    public string m_strPSUserID2;
   		public string m_strPSPassword2;
   		public string m_strSubFolderColor2;
   		public string m_strSubFolderMono2;
   		public string m_strSubFolderSpot2;

		//************************************************************
		//***	画面ロード  *******************************************
		//************************************************************
		private void Page_Load(System.Object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection( Constants.IDS_CONNECTION );

			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlCmd.CommandType = CommandType.Text ;

			// Opened before either branch because both run statements at once.
			m_sqlConn.Open();

	        m_strNewsID = Request["NID"] ;
   	        // Example: NID=' ' trims to an empty string, so the default news ID is used.
   	        if( m_strNewsID == null || m_strNewsID.Trim() == "" ) m_strNewsID = Constants.IDS_NEWSID ;

			String		l_strSet ;
			
   	        // Only a missing ACT shows the form; any ACT value, even an empty one, selects the
   	        // save branch.
   	        l_strSet = Request["ACT"] ;
			if( l_strSet == null )
			{
   	    	    // nvl turns a NULL value into one space, which Trim makes empty; if the entry row
   	    	    // itself is missing, ExecuteScalar returns null, the Trim call throws, and the
   	    	    // catch below ends the request.
   	    	    try
				{
		            m_sqlCmd.CommandText = "select nvl(ValueString,' ') ValueString from mSystemInfo " +
		                                 " where SectionName='ScheduleSendInfo' and EntryName='ScheduleQueue' " ;
			        m_strFileQue = ( (string)m_sqlCmd.ExecuteScalar() ).Trim () ;
            
		            m_sqlCmd.CommandText = "select nvl(ValueString,' ') ValueString from mSystemInfo " +
		                                 " where SectionName='ScheduleSendInfo' and EntryName='SendQueuePath' " ;
			        m_strQuePath = ( (string)m_sqlCmd.ExecuteScalar() ).Trim () ;

		            m_sqlCmd.CommandText = "select nvl(ValueString,' ') ValueString from mSystemInfo " +
		                                 " where SectionName='ScheduleSendInfo' and EntryName='SendFileName' " ;
			        m_strFileName = ( (string)m_sqlCmd.ExecuteScalar() ).Trim () ;

		            m_sqlCmd.CommandText = "select nvl(ValueString,' ') ValueString from mSystemInfo " +
		                                 " where SectionName='ScheduleSendInfo' and EntryName='FTPServer' " ;
			        m_strFTPServer = ( (string)m_sqlCmd.ExecuteScalar() ).Trim () ;

		            m_sqlCmd.CommandText = "select nvl(ValueString,' ') ValueString from mSystemInfo " +
		                                 " where SectionName='ScheduleSendInfo' and EntryName='UserID' " ;
			        m_strUserID = ( (string)m_sqlCmd.ExecuteScalar() ).Trim () ;

		            m_sqlCmd.CommandText = "select nvl(ValueString,' ') ValueString from mSystemInfo " +
		                                 " where SectionName='ScheduleSendInfo' and EntryName='Password' " ;
			        m_strPassword = ( (string)m_sqlCmd.ExecuteScalar() ).Trim () ;

		            m_sqlCmd.CommandText = "select nvl(ValueString,' ') ValueString from mSystemInfo " +
		                                 " where SectionName='ScheduleSendInfo' and EntryName='SubFolder' " ;
			        m_strSubFolder = ( (string)m_sqlCmd.ExecuteScalar() ).Trim () ;
				}
				catch
				{
		    	    // Writes a script that shows an alert and steps the browser back; Response.End
		    	    // stops the request, so the device query is never reached.
		    	    Response.Write ( " <script language='jscript'>alert('システム設定マスターテーブルが登録されていません。');history.back();</script>" );
					Response.End ();
				}

				// Rows are ordered by DeviceID, which maps the first row to slot 1 and the second
				// to slot 2, matching the '01' and '02' rows the save branch writes.
				m_sqlCmd.CommandText = "select nvl(DeviceName,' ') DeviceName, nvl(SendQueue,' ') SendQueue, nvl(FTPServer,' ') FTPServer, nvl(UserID,' ') UserID, nvl(Password,' ') Password, nvl(FolderColor,' ') FolderColor, nvl(FolderMono,' ') FolderMono, nvl(FolderSpot,' ') FolderSpot " +
				                     " from mDevice " +
				                     " where NewsID=:pNewsID " +
				                     " order by DeviceID " ;
				// Clears parameters left on the shared command before pNewsID is bound.
				m_sqlCmd.Parameters.Clear () ;
				AddParam( "pNewsID", m_strNewsID ) ;
    	        m_sqlDR = m_sqlCmd.ExecuteReader() ;
				// Example: with one device row, this Read fills slot 1, the next Read returns
				// false, and slot 2 becomes all empty strings.
				if( m_sqlDR.Read () )
				{
					m_strDeviceName1    = ((string)m_sqlDR["DeviceName"]).Trim () ;
					m_strPSSendQueue1   = ((string)m_sqlDR["SendQueue"]).Trim () ;
					m_strPSServer1      = ((string)m_sqlDR["FTPServer"]).Trim () ;
					m_strPSUserID1      = ((string)m_sqlDR["UserID"]).Trim () ;
					m_strPSPassword1    = ((string)m_sqlDR["Password"]).Trim () ;
					m_strSubFolderColor1= ((string)m_sqlDR["FolderColor"]).Trim () ;
					m_strSubFolderMono1 = ((string)m_sqlDR["FolderMono"]).Trim () ;
					m_strSubFolderSpot1 = ((string)m_sqlDR["FolderSpot"]).Trim () ;
				}
				else
				{
					m_strDeviceName1    = "" ;
					m_strPSSendQueue1   = "" ;
					m_strPSServer1      = "" ;
					m_strPSUserID1      = "" ;
					m_strPSPassword1    = "" ;
					m_strSubFolderColor1= "" ;
					m_strSubFolderMono1 = "" ;
					m_strSubFolderSpot1 = "" ;
				}
				if( m_sqlDR.Read () )
				{
					m_strDeviceName2    = ((string)m_sqlDR["DeviceName"]).Trim () ;
					m_strPSSendQueue2   = ((string)m_sqlDR["SendQueue"]).Trim () ;
					m_strPSServer2      = ((string)m_sqlDR["FTPServer"]).Trim () ;
					m_strPSUserID2      = ((string)m_sqlDR["UserID"]).Trim () ;
					m_strPSPassword2    = ((string)m_sqlDR["Password"]).Trim () ;
					m_strSubFolderColor2= ((string)m_sqlDR["FolderColor"]).Trim () ;
					m_strSubFolderMono2 = ((string)m_sqlDR["FolderMono"]).Trim () ;
					m_strSubFolderSpot2 = ((string)m_sqlDR["FolderSpot"]).Trim () ;
				}
				else
				{
					m_strDeviceName2    = "" ;
					m_strPSSendQueue2   = "" ;
					m_strPSServer2      = "" ;
					m_strPSUserID2      = "" ;
					m_strPSPassword2    = "" ;
					m_strSubFolderColor2= "" ;
					m_strSubFolderMono2 = "" ;
					m_strSubFolderSpot2 = "" ;
				}
				// Closed once both slots are filled; any further rows are left unread.
				m_sqlDR.Close () ;
			}
			else
			{
				//更新から登録までを一つのトランザクションにする（途中で失敗すれば接続を閉じるときにロールバック）
				m_sqlCmd.Transaction = m_sqlConn.BeginTransaction () ;
	            // Each update sets one entry from a posted text box. An entry row that does not
	            // exist matches zero rows and raises no error. A text box missing from the post is
	            // stored as NULL through AddParam.
	            l_strSet = "update mSystemInfo set ValueString=:pValue  where SectionName='ScheduleSendInfo' and EntryName='ScheduleQueue'  " ;
	            m_sqlCmd.CommandText = l_strSet ;
				m_sqlCmd.Parameters.Clear () ;
				AddParam( "pValue", Request["txtFileQue"] ) ;
			    m_sqlCmd.ExecuteNonQuery () ;
	            l_strSet = "update mSystemInfo set ValueString=:pValue  where SectionName='ScheduleSendInfo' and EntryName='SendQueuePath'  " ;
	            m_sqlCmd.CommandText = l_strSet ;
				m_sqlCmd.Parameters.Clear () ;
				AddParam( "pValue", Request["txtQuePath"] ) ;
			    m_sqlCmd.ExecuteNonQuery () ;
	            l_strSet = "update mSystemInfo set ValueString=:pValue  where SectionName='ScheduleSendInfo' and EntryName='SendFileName'  " ;
	            m_sqlCmd.CommandText = l_strSet ;
				m_sqlCmd.Parameters.Clear () ;
				AddParam( "pValue", Request["txtFileName"] ) ;
			    m_sqlCmd.ExecuteNonQuery () ;
	            l_strSet = "update mSystemInfo set ValueString=:pValue  where SectionName='ScheduleSendInfo' and EntryName='FTPServer'  " ;
	            m_sqlCmd.CommandText = l_strSet ;
				m_sqlCmd.Parameters.Clear () ;
				AddParam( "pValue", Request["txtFTPServer"] ) ;
			    m_sqlCmd.ExecuteNonQuery () ;
	            l_strSet = "update mSystemInfo set ValueString=:pValue  where SectionName='ScheduleSendInfo' and EntryName='UserID'  " ;
	            m_sqlCmd.CommandText = l_strSet ;
				m_sqlCmd.Parameters.Clear () ;
				AddParam( "pValue", Request["txtUserID"] ) ;
			    m_sqlCmd.ExecuteNonQuery () ;
	            l_strSet = "update mSystemInfo set ValueString=:pValue  where SectionName='ScheduleSendInfo' and EntryName='Password'  " ;
	            m_sqlCmd.CommandText = l_strSet ;
				m_sqlCmd.Parameters.Clear () ;
				AddParam( "pValue", Request["txtPassword"] ) ;
			    m_sqlCmd.ExecuteNonQuery () ;
	            l_strSet = "update mSystemInfo set ValueString=:pValue  where SectionName='ScheduleSendInfo' and EntryName='SubFolder' " ;
	            m_sqlCmd.CommandText = l_strSet ;
				m_sqlCmd.Parameters.Clear () ;
				AddParam( "pValue", Request["txtSubFolder"] ) ;
			    m_sqlCmd.ExecuteNonQuery () ;

                // Device 01 is replaced by delete then insert, so the insert succeeds whether or
                // not the row existed.
                l_strSet = "delete from mDevice " +
                           " where NewsID=:pNewsID " +
                           " and DeviceID='01' " ;
			    m_sqlCmd.CommandText = l_strSet ;
				m_sqlCmd.Parameters.Clear () ;
				AddParam( "pNewsID", m_strNewsID ) ;
                m_sqlCmd.ExecuteNonQuery () ;

	            // The insert names no columns, so the values must stay in the table's column
	            // order: NewsID, DeviceID, then the eight device fields.
	            l_strSet = "insert into mDevice " +
	                       " values ( :pNewsID" +
	                      ",'01'"+
	                      ",:pDeviceName" +
	                      ",:pSendQueue" +
	                      ",:pServer" +
	                      ",:pUserID" +
	                      ",:pPassword" +
	                      ",:pColor" +
	                      ",:pMono" +
	                      ",:pSpot" +
	                      " ) " ;
			    m_sqlCmd.CommandText = l_strSet ;
				m_sqlCmd.Parameters.Clear () ;
				AddParam( "pNewsID", m_strNewsID ) ;
				// Fields with suffix 1 go to DeviceID '01'; the row is inserted even when every
				// posted field is empty.
				AddParam( "pDeviceName", Request["txtDeviceName1"] ) ;
				AddParam( "pSendQueue", Request["txtPSSendQueue1"] ) ;
				AddParam( "pServer", Request["txtPSServer1"] ) ;
				AddParam( "pUserID", Request["txtPSUserID1"] ) ;
				AddParam( "pPassword", Request["txtPSPassword1"] ) ;
				AddParam( "pColor", Request["txtSubFolderColor1"] ) ;
				AddParam( "pMono", Request["txtSubFolderMono1"] ) ;
				AddParam( "pSpot", Request["txtSubFolderSpot1"] ) ;
                m_sqlCmd.ExecuteNonQuery () ;

                // Device 02 is replaced the same way from the fields with suffix 2.
                l_strSet = "delete from mDevice " +
                           " where NewsID=:pNewsID " +
                           " and DeviceID='02' " ;
			    m_sqlCmd.CommandText = l_strSet ;
				m_sqlCmd.Parameters.Clear () ;
				AddParam( "pNewsID", m_strNewsID ) ;
                m_sqlCmd.ExecuteNonQuery () ;

	            l_strSet = "insert into mDevice " +
	                       " values ( :pNewsID" +
	                      ",'02'"+
	                      ",:pDeviceName" +
	                      ",:pSendQueue" +
	                      ",:pServer" +
	                      ",:pUserID" +
	                      ",:pPassword" +
	                      ",:pColor" +
	                      ",:pMono" +
	                      ",:pSpot" +
	                      " ) " ;
			    m_sqlCmd.CommandText = l_strSet ;
				m_sqlCmd.Parameters.Clear () ;
				AddParam( "pNewsID", m_strNewsID ) ;
				AddParam( "pDeviceName", Request["txtDeviceName2"] ) ;
				AddParam( "pSendQueue", Request["txtPSSendQueue2"] ) ;
				AddParam( "pServer", Request["txtPSServer2"] ) ;
				AddParam( "pUserID", Request["txtPSUserID2"] ) ;
				AddParam( "pPassword", Request["txtPSPassword2"] ) ;
				AddParam( "pColor", Request["txtSubFolderColor2"] ) ;
				AddParam( "pMono", Request["txtSubFolderMono2"] ) ;
				AddParam( "pSpot", Request["txtSubFolderSpot2"] ) ;
                m_sqlCmd.ExecuteNonQuery () ;

				// Clears LockUser, LockTime and LockAddr for this news ID inside the same
				// transaction, so the lock is cleared only when every save statement above has
				// succeeded.
				l_strSet = "update mNewsName" +
				           "  set LockUser='',LockTime='',LockAddr=''" +
		                   "  where NewsID=:pNewsID " ;
			    m_sqlCmd.CommandText = l_strSet ;
				m_sqlCmd.Parameters.Clear () ;
				AddParam( "pNewsID", m_strNewsID ) ;
		        m_sqlCmd.ExecuteNonQuery () ;
				// Nothing written since BeginTransaction is visible to other sessions until this
				// commit.
				m_sqlCmd.Transaction.Commit () ;

				// Reached only after the commit: the script calls goBack on the opener window and
				// closes this one, and Response.End stops further page output.
				Response.Write ( " <script language='jscript'>window.opener.goBack();window.close();</script>" );
				Response.End ();
			}
		}

		//************************************************************
		//***	画面アンロード ***  *******************************************
		//************************************************************
		private void Page_Unload(object sender, System.EventArgs e)
		{
			// Closes the connection opened in Page_Load once the request has finished with it.
			m_sqlConn.Close() ;
		}

		//************************************************************
		//***	パラメータ追加  *******************************************
		//************************************************************
		private void AddParam( string name, string value )
		{
			// Binds the value under the given name as OracleType.Char and appends it to the shared
			// command. A null value, such as a form field absent from the post, becomes
			// DBNull.Value, so the column receives SQL NULL. Because this only appends, callers
			// clear Parameters first.
			OracleParameter l_param = new OracleParameter( name, OracleType.Char ) ;
			l_param.Value = ( value == null ) ? (object)DBNull.Value : value ;
			m_sqlCmd.Parameters.Add( l_param ) ;
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so Page_Load and Page_Unload are attached
		/// before the page raises Load.
		/// </summary>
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
