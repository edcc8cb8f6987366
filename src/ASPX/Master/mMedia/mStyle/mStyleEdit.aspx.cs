/*
 * Shows, inserts, updates or deletes one mStyle row for a news ID and media ID. Page_Load reads
 * the keys from the query string. It then sends a request without ACT to LoadInitialData, which
 * fills public fields for the form, and any other request to UpdateMstyletable. UpdateMstyletable
 * writes the row, clears the news row's lock, refreshes the opener, closes the popup and ends the
 * response.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OracleClient;

namespace PELMERIO.ASPX.Master.mMedia.mStyle
{
	/// <summary>
	/// mStyleEdit 的摘要描述。
	/// </summary>
	public class mStyleEdit : System.Web.UI.Page
	{
		private OracleConnection m_sqlConn;
		private OracleCommand m_sqlCmd;
		private OracleDataReader m_sqlDR;
		public string m_strNewsID;
		public string m_strNewsName;
		public string m_strMediaID;
		public string m_strMediaName;
		public string m_strStyleID;
		public string m_strStyleName;
		public string m_strIsDefault;
		public string m_strShortName;
		/// <summary>
		/// Holds the ExternalID text as read; a NULL column is shown as "0" and a missing row gives
		/// an empty string.
		/// </summary>
		public string m_strExternalID ;

		/// <summary>
		/// Binds a missing value as DBNull, so an unchecked IsDefault box or an absent field is
		/// stored as NULL.
		/// </summary>
		private void AddParameter ( string strName, string strValue )
		{
			if ( strValue == null )
				m_sqlCmd.Parameters.Add ( new OracleParameter ( strName, DBNull.Value ) ) ;
			else
				m_sqlCmd.Parameters.Add ( new OracleParameter ( strName, strValue ) ) ;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection ( Constants.IDS_CONNECTION ) ;

			m_sqlCmd = new OracleCommand () ;
			m_sqlCmd.Connection = m_sqlConn ;
			m_sqlConn.Open () ;
			m_strNewsID = Request["NID"];
			// A missing or blank NID falls back to the configured default news ID.
			if (m_strNewsID == null || m_strNewsID.Trim () == "") 
				m_strNewsID = Constants.IDS_NEWSID;

			m_strMediaID = Request["MID"];
			m_strStyleID = Request["SID"];

			// A null or empty ACT means display only; any other value is passed on as the action
			// name.
			string strACT = Request["ACT"];
			if (strACT == null || strACT == "") 
				LoadInitialData ();
			else
				UpdateMstyletable (strACT);

		}

		/// <summary>
		/// Runs two queries on the shared command and closes each reader before the next one
		/// starts, because one command cannot serve a second reader while another is open.
		/// </summary>
		private void LoadInitialData () 
		{
			// Joins mNewsName and mMedia so one round trip gives both names; if the media row is
			// missing, neither name is set.
			m_sqlCmd.CommandText = "select nvl(A.NewsName,' ') NewsName, nvl(B.MediaName,' ') MediaName " +
					" from mNewsName A, mMedia B " +
					" where A.NEWSID = B.NEWSID " +
					"   and A.NEWSID=:NewsID " +
					"   and B.MediaID=:MediaID ";
			m_sqlCmd.Parameters.Clear () ;
			AddParameter ( "NewsID", m_strNewsID ) ;
			AddParameter ( "MediaID", m_strMediaID ) ;
			m_sqlDR = m_sqlCmd.ExecuteReader () ;
			if ( m_sqlDR.Read () )
			{
				m_strNewsName = (string) m_sqlDR["NewsName"] ;
				m_strMediaName = (string) m_sqlDR["MediaName"] ;
			}
			m_sqlDR.Close () ;

			// decode turns IsDefault '1' into the word "checked" for the checkbox markup, and
			// anything else, including NULL, into a space.
			m_sqlCmd.CommandText = "select StyleID, " +
					" nvl(StyleName,' ') as StyleName, " +
					"nvl(ShortName,' ') as ShortName, " +
					" decode(nvl(IsDefault,'0'), '1','checked',' ') as IsDefault, " +
					" nvl(ExternalID,'0') as ExternalID " +
					" from mStyle " +
					" where NEWSID=:NewsID " +
					" and MediaID=:MediaID " +
					" and StyleID=:StyleID ";
			m_sqlCmd.Parameters.Clear () ;
			AddParameter ( "NewsID", m_strNewsID ) ;
			AddParameter ( "MediaID", m_strMediaID ) ;
			AddParameter ( "StyleID", m_strStyleID ) ;
			m_sqlDR = m_sqlCmd.ExecuteReader () ;
			if ( m_sqlDR.Read () )
			{
				m_strStyleName = (string) m_sqlDR["StyleName"] ;
				m_strIsDefault = (string) m_sqlDR["IsDefault"] ;
				m_strShortName = (string) m_sqlDR["ShortName"] ;
				m_strExternalID = (string) m_sqlDR["ExternalID"] ;
			}
			else
			{
				// When no style row matches, every field is empty, which gives a blank form for a
				// new style.
				m_strStyleName = "";
				m_strIsDefault = "";
				m_strShortName = "";
				m_strExternalID = "";
			}
			m_sqlDR.Close () ;
		}

		/// <summary>
		/// The target row is keyed by the posted txtStyleID rather than the SID query value, so the
		/// form's style ID field decides which row is written.
		/// </summary>
		private void UpdateMstyletable (string strAction)
		{
			string strStyleID = Request["txtStyleID"];
			string strStyleName = Request["txtStyleName"];
			string strShortName = Request["txtShortName"];
			// A checkbox is posted only when ticked, so an unticked IsDefault arrives as null and
			// is stored as NULL.
			string strIsDefault = Request["chkIsDefault"];
			string strExternalID = Request["txtExternalID"];
			// Recognises "update", "delete" and "insert"; any other action writes no style row but
			// still releases the lock and closes the window.
			if (strAction == "update")
			{
				m_sqlCmd.CommandText = "update mStyle " +
					" Set StyleName = :StyleName, IsDefault = :IsDefault, " +
					"ShortName = :ShortName, ExternalID = :ExternalID " +
					" where NewsID = :NewsID " +
					" and MediaID = :MediaID " +
					" and StyleID = :StyleID ";
				m_sqlCmd.Parameters.Clear () ;
				AddParameter ( "StyleName", strStyleName ) ;
				AddParameter ( "IsDefault", strIsDefault ) ;
				AddParameter ( "ShortName", strShortName ) ;
				AddParameter ( "ExternalID", strExternalID ) ;
				AddParameter ( "NewsID", m_strNewsID ) ;
				AddParameter ( "MediaID", m_strMediaID ) ;
				AddParameter ( "StyleID", strStyleID ) ;
				m_sqlCmd.ExecuteNonQuery () ;
			}
			else if (strAction == "delete") 
			{
				m_sqlCmd.CommandText = "delete from mStyle " +
					" where NewsID = :NewsID " +
					"   and MediaID = :MediaID " +
					"   and StyleID = :StyleID ";
				m_sqlCmd.Parameters.Clear () ;
				AddParameter ( "NewsID", m_strNewsID ) ;
				AddParameter ( "MediaID", m_strMediaID ) ;
				AddParameter ( "StyleID", strStyleID ) ;
				m_sqlCmd.ExecuteNonQuery () ;
			}
			else if (strAction == "insert") 
			{
				m_sqlCmd.CommandText = "insert into mStyle (NewsID,MediaID,StyleID,StyleName,ShortName,IsDefault, ExternalID ) " +
					" values (:NewsID,:MediaID,:StyleID,:StyleName," +
					":ShortName,:IsDefault,:ExternalID )";
				m_sqlCmd.Parameters.Clear () ;
				AddParameter ( "NewsID", m_strNewsID ) ;
				AddParameter ( "MediaID", m_strMediaID ) ;
				AddParameter ( "StyleID", strStyleID ) ;
				AddParameter ( "StyleName", strStyleName ) ;
				AddParameter ( "ShortName", strShortName ) ;
				AddParameter ( "IsDefault", strIsDefault ) ;
				AddParameter ( "ExternalID", strExternalID ) ;
				m_sqlCmd.ExecuteNonQuery () ;
			}
			
			// Clears LockUser, LockTime and LockAddr on the news row after every action.
			m_sqlCmd.CommandText = "update mNewsName " +
				" set LockUser='',LockTime='',LockAddr='' " +
				" where NewsID=:NewsID ";
			m_sqlCmd.Parameters.Clear () ;
			AddParameter ( "NewsID", m_strNewsID ) ;
			m_sqlCmd.ExecuteNonQuery () ;
			Response.Write(" <script language='jscript'>window.opener.goBack();window.close();</script>");
			// Response.End stops the request, so nothing after this call runs.
			Response.End();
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
