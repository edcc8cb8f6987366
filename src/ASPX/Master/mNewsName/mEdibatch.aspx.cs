/*
 * Edits batch-job and command settings stored as name/value rows in mSystemInfo, each addressed by
 * a SectionName and EntryName pair. Page_Load opens one Oracle connection and command. With no
 * ACT, or a blank one, it reads nine entries into public string fields. Otherwise it writes the
 * nine matching posted form fields back with one UPDATE each, clears the lock columns on the
 * mNewsName row for NID, and returns a script that refreshes the opener and closes the window.
 * Page_Unload closes the connection.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OracleClient ;

namespace PELMERIO.ASPX.Master.mNewsName
{
	public class mEdibatch : System.Web.UI.Page 
	{
		public OracleConnection m_sqlConn ;
		/// <summary>
		/// Shared by every statement; each update clears Parameters before binding its value.
		/// </summary>
		OracleCommand m_sqlCmd;
		public OracleDataReader m_sqlDR; 

		public string m_strBatchQuePath ;
		public string m_strCreateDocCom ;
		public string m_strCopyDocCom ;
		public string m_strLoadMarginTrgCom ;
		public string m_strLoadGuideTrgCom ;
		public string m_strRenameNewsCom ;
		public string m_strCreateBasisBat ;
		public string m_strOutputBat ;
		public string m_strPDFOutBat ;
		public string m_strCommandLine ;
		/// <summary>
		/// Used only to release the lock after saving: NID, or Constants.IDS_NEWSID when NID is
		/// missing or blank.
		/// </summary>
		public string m_strNewsID ;
		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection( Constants.IDS_CONNECTION ) ;
			m_sqlCmd = new OracleCommand() ;
			m_sqlCmd.Connection = m_sqlConn ;
			m_sqlConn.Open() ;

			m_strNewsID = Request["NID"] ;
			if( m_strNewsID == null || m_strNewsID.Trim() == "" )
				m_strNewsID = Constants.IDS_NEWSID ;

			string act = Request["ACT"] ;
			// A blank ACT counts as viewing, so only a non-blank ACT saves.
			if( act == null || act.Trim() == "" )
			{
				// å©óéÇËÇÃèÍçá
				m_sqlCmd.CommandText = "select nvl(ValueString,' ') ValueString from mSystemInfo " 
					+ " where SectionName='BatchJobInfo' and EntryName='CommandQueuePath'" ;
				// Each entry row must exist: with no row, ExecuteScalar returns null and Trim
				// throws. A NULL ValueString becomes ' ' through nvl and then '' after Trim.
				m_strBatchQuePath = ((string)m_sqlCmd.ExecuteScalar()).Trim() ;
				
				m_sqlCmd.CommandText = "select nvl(ValueString,' ') ValueString from mSystemInfo " 
					+ " where SectionName='BatchJobInfo' and EntryName='CommandLine'" ;
				m_strCommandLine = ((string)m_sqlCmd.ExecuteScalar()).Trim() ;

				m_sqlCmd.CommandText = "select nvl(ValueString,' ') ValueString from mSystemInfo " 
					+ " where SectionName='SDIGICommand' and EntryName='CreateDocumentGroup'" ;
				m_strCreateDocCom = ((string)m_sqlCmd.ExecuteScalar()).Trim() ;

				m_sqlCmd.CommandText = "select nvl(ValueString,' ') ValueString from mSystemInfo " 
					+ " where SectionName='SDIGICommand' and EntryName='CopyDocument'" ;
				m_strCopyDocCom = ((string)m_sqlCmd.ExecuteScalar()).Trim() ;

				m_sqlCmd.CommandText = "select nvl(ValueString,' ') ValueString from mSystemInfo " 
					+ " where SectionName='SDIGICommand' and EntryName='RenameNews'" ;
				m_strRenameNewsCom = ((string)m_sqlCmd.ExecuteScalar()).Trim() ;

				m_sqlCmd.CommandText = "select nvl(ValueString,' ') ValueString from mSystemInfo " 
					+ " where SectionName='SDIGICommand' and EntryName='LoadMarginTrigger'" ;
				m_strLoadMarginTrgCom = ((string)m_sqlCmd.ExecuteScalar()).Trim() ;

				m_sqlCmd.CommandText = "select nvl(ValueString,' ') ValueString from mSystemInfo " 
					+ " where SectionName='SDIGICommand' and EntryName='LoadGuidelineTrigger'" ;
				m_strLoadGuideTrgCom = ((string)m_sqlCmd.ExecuteScalar()).Trim() ;

				m_sqlCmd.CommandText = "select nvl(ValueString,' ') ValueString from mSystemInfo " 
					+ " where SectionName='BatchSavePath' and EntryName='CreateBasis'" ;
				m_strCreateBasisBat = ((string)m_sqlCmd.ExecuteScalar()).Trim() ;

				m_sqlCmd.CommandText = "select nvl(ValueString,' ') ValueString from mSystemInfo " 
					+ " where SectionName='BatchSavePath' and EntryName='OutputPlane'" ;
				m_strOutputBat = ((string)m_sqlCmd.ExecuteScalar()).Trim() ;
			}
			else
			{
				// çXêVÇ∑ÇÈ
				string cmdstr = "update mSystemInfo set ValueString=:ValueString " 
					+ " where SectionName='BatchJobInfo' and EntryName='CommandQueuePath' " ;
				// Each setting gets its own UPDATE with the value bound as ValueString. An UPDATE
				// on a missing entry row changes nothing, and no row is created.
				m_sqlCmd.Parameters.Clear() ;
				// A form field absent from the post binds NULL and stores NULL for that entry.
				AddParam( "ValueString", Request["txtQuePath"] ) ;
				m_sqlCmd.CommandText = cmdstr ;
				// Statements commit one by one with no transaction. A failure partway leaves the
				// earlier settings saved and the later ones unchanged.
				m_sqlCmd.ExecuteNonQuery() ;

				cmdstr = "update mSystemInfo set ValueString=:ValueString " 
					+ " where SectionName='BatchJobInfo' and EntryName='CommandLine' " ;
				m_sqlCmd.Parameters.Clear() ;
				AddParam( "ValueString", Request["txtCommandLine"] ) ;
				m_sqlCmd.CommandText = cmdstr ;
				m_sqlCmd.ExecuteNonQuery() ;

				cmdstr = "update mSystemInfo set ValueString=:ValueString " 
					+ " where SectionName='SDIGICommand' and EntryName='CreateDocumentGroup' " ;
				m_sqlCmd.Parameters.Clear() ;
				AddParam( "ValueString", Request["txtCreateDocG"] ) ;
				m_sqlCmd.CommandText = cmdstr ;
				m_sqlCmd.ExecuteNonQuery() ;

				cmdstr = "update mSystemInfo set ValueString=:ValueString " 
					+ " where SectionName='SDIGICommand' and EntryName='CopyDocument' " ;
				m_sqlCmd.Parameters.Clear() ;
				AddParam( "ValueString", Request["txtCopyDoc"] ) ;
				m_sqlCmd.CommandText = cmdstr ;
				m_sqlCmd.ExecuteNonQuery() ;

				cmdstr = "update mSystemInfo set ValueString=:ValueString " 
					+ " where SectionName='SDIGICommand' and EntryName='RenameNews' " ;
				m_sqlCmd.Parameters.Clear() ;
				AddParam( "ValueString", Request["txtRenameNews"] ) ;
				m_sqlCmd.CommandText = cmdstr ;
				m_sqlCmd.ExecuteNonQuery() ;

				cmdstr = "update mSystemInfo set ValueString=:ValueString " 
					+ " where SectionName='SDIGICommand' and EntryName='LoadMarginTrigger' " ;
				m_sqlCmd.Parameters.Clear() ;
				AddParam( "ValueString", Request["txtLoadMarginTrg"] ) ;
				m_sqlCmd.CommandText = cmdstr ;
				m_sqlCmd.ExecuteNonQuery() ;

				cmdstr = "update mSystemInfo set ValueString=:ValueString " 
					+ " where SectionName='SDIGICommand' and EntryName='LoadGuidelineTrigger' " ;
				m_sqlCmd.Parameters.Clear() ;
				AddParam( "ValueString", Request["txtLoadGuideTrg"] ) ;
				m_sqlCmd.CommandText = cmdstr ;
				m_sqlCmd.ExecuteNonQuery() ;

				cmdstr = "update mSystemInfo set ValueString=:ValueString " 
					+ " where SectionName='BatchSavePath' and EntryName='CreateBasis' " ;
				m_sqlCmd.Parameters.Clear() ;
				AddParam( "ValueString", Request["txtCreateBasisBat"] ) ;
				m_sqlCmd.CommandText = cmdstr ;
				m_sqlCmd.ExecuteNonQuery() ;

				cmdstr = "update mSystemInfo set ValueString=:ValueString " 
					+ " where SectionName='BatchSavePath' and EntryName='OutputPlane' " ;
				m_sqlCmd.Parameters.Clear() ;
				AddParam( "ValueString", Request["txtOutputBat"] ) ;
				m_sqlCmd.CommandText = cmdstr ;
				m_sqlCmd.ExecuteNonQuery() ;

				// ÉçÉbÉNÇâèú
				cmdstr="update mNewsName " 
					+" set LockUser='',LockTime='',LockAddr='' " 
					+" where NewsID=:NewsID " ;
				// Releases the newspaper lock after all nine settings are written.
				m_sqlCmd.Parameters.Clear() ;
				AddParam( "NewsID", m_strNewsID ) ;
				m_sqlCmd.CommandText = cmdstr ;
				m_sqlCmd.ExecuteNonQuery() ;
				
				// goBack runs on the opening window and the popup closes; Response.End stops
				// further page output.
				Response.Write(" <script language='jscript'>window.opener.goBack();window.close();</script>") ;
				Response.End() ;
			}
		}

		private void AddParam( string p_strName, string p_strValue )
		{
			// Maps a null value to DBNull.Value; the object cast gives ?? a common type.
			m_sqlCmd.Parameters.Add( new OracleParameter( p_strName, (object)p_strValue ?? DBNull.Value ) ) ;
		}

		private void Page_Unload(object sender, System.EventArgs e)
		{
			// Closes the connection opened in Page_Load.
			m_sqlConn.Close() ;
		}

		#region Web ÉtÉHÅ[É€ ÉfÉTÉCÉiÇ≈ê∂ê¨Ç≥ÇÍÇΩÉRÅ[Éh 
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: Ç±ÇÃåƒÇ—èoÇµÇÕÅAASP.NET Web ÉtÉHÅ[É€ ÉfÉUÉCÉiÇ≈ïKóvÇ≈Ç∑ÅB
			//
			InitializeComponent();
			// Called after InitializeComponent, so the Load and Unload handlers are already in
			// place.
			base.OnInit(e);
		}
		
		/// <summary>
		/// ÉfÉUÉCÉiê›íËÇ…ïKóvÇ»ÉÅÉ\ÉbÉhÇ≈Ç∑ÅB
		/// Ç±ÇÃÉÅÉ\ÉbÉhÇÃì‡óeÇÇ∆ï“èWÇÇ∑ÇÈ
		/// ÉRÅ[ÉhÅEÉGÉfÉBÉ^Ç≈èCê≥ÇµÇ»Ç¢Ç≈Ç≠ÇæÇ≥Ç¢ÅB
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Unload += new System.EventHandler(this.Page_Unload);

		}
		#endregion
	}
}
