/*
 * Edits one mMedia row, keyed by NewsID and MediaID, in a popup page. Page_Load opens one Oracle
 * connection and shares a single command object across every query. With no ACT value it calls
 * LoadData to fill the public string fields from the row. With any ACT value it copies the posted
 * form fields into the same fields and calls UpdateMedia. UpdateMedia deletes, inserts or updates
 * the row, keeps mStyle in step for insert and delete, clears the lock columns on mNewsName, and
 * writes a script that refreshes the opener and closes the window; Page_Unload then closes the
 * connection.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OracleClient ;


namespace PELMERIO.ASPX.Master.mMedia
{
	/// <summary>
	/// A new page instance is built for each request, so these fields hold state for one request
	/// only.
	/// </summary>
	public class mMediaEdit : System.Web.UI.Page 
	{
		/// <summary>
		/// Opened in Page_Load and closed in Page_Unload; every query in the class runs on it.
		/// </summary>
		public OracleConnection m_sqlConn ;
		/// <summary>
		/// Reused for every statement, so each use clears Parameters first; otherwise the previous
		/// statement's parameters would remain in the collection.
		/// </summary>
		OracleCommand m_sqlCmd;
		public OracleDataReader m_sqlDR; 

		/// <summary>
		/// Target newspaper key: NID from the request, or Constants.IDS_NEWSID when NID is missing
		/// or blank.
		/// </summary>
		public string m_strNewsID ;
		public string m_strNewsName ;
		/// <summary>
		/// MID from the request is the key of the existing row to load, update or delete; an insert
		/// takes its new key from txtMediaID instead.
		/// </summary>
		public string m_strMediaID ;
		public string m_strMediaName ;
		/// <summary>
		/// Stored in the table's External2ID column, not in a column named PressID.
		/// </summary>
		public string m_strPressID ;
		public string m_strOutPutCommandPlane ;
		public string m_strOutPutCommandSpread ;
		public string m_strOutPutCommandPlaneColor ;
		public string m_strOutPutCommandSpreadColor ;
		public string m_strProcessCount ;
		public string m_strPaperHeight ;
		public string m_strPaperWidth ;
		public string m_strPaperWidthSpread ;
		public string m_strMarginTop ;
		public string m_strMarginLeft ;
		public string m_strMarginLeftSpread ;
		public string m_strMarginBottom ;
		public string m_strMarginRight ;
		public string m_strMarginRightSpread ;
		public string m_strStageSpacing ;
		public string m_strStageCount ;
		public string m_strSwitchGenreList ;

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection( Constants.IDS_CONNECTION ) ;
			m_sqlCmd = new OracleCommand() ;
			m_sqlCmd.Connection = m_sqlConn ;
			// Opened before any branch runs, since both LoadData and UpdateMedia execute on it.
			m_sqlConn.Open() ;

			m_strNewsID = Request["NID"] ;
			// Trim makes a whitespace-only NID count as missing, so NID=' ' falls back to the
			// default.
			if( m_strNewsID == null || m_strNewsID.Trim() == "" )
				m_strNewsID = Constants.IDS_NEWSID ;
			// MID has no default, so a missing MID binds as DBNull. MediaID=NULL matches no row,
			// so LoadData shows an empty form and update or delete change nothing.
			m_strMediaID = Request["MID"] ;


			// Any non-null ACT, including an empty one, takes the write path; the exact value
			// matters only inside UpdateMedia.
			string act = Request["ACT"] ;
			if( act != null )
			{
				// Posted values are stored as sent, with no trimming or conversion, and the
				// numeric columns are bound as strings too. A field absent from the post stays
				// null and is written as NULL.
				m_strMediaName     = Request["txtMediaName"];
				m_strPressID     = Request["txtPressID"];
				m_strOutPutCommandPlane     = Request["txtOutPutCommandPlane"];
				m_strOutPutCommandSpread     = Request["txtOutPutCommandSpread"];
				m_strOutPutCommandPlaneColor     = Request["txtOutPutCommandPlaneColor"];
				m_strOutPutCommandSpreadColor     = Request["txtOutPutCommandSpreadColor"];
				m_strProcessCount     = Request["txtProcessCount"];
				m_strPaperHeight     = Request["txtPaperHeight"];
				m_strPaperWidth     = Request["txtPaperWidth"];
				m_strPaperWidthSpread     = Request["txtPaperWidthSpread"];
				m_strMarginTop     = Request["txtMarginTop"];
				m_strMarginLeft     = Request["txtMarginLeft"];
				m_strMarginLeftSpread     = Request["txtMarginLeftSpread"];
				m_strMarginBottom     = Request["txtMarginBottom"];
				m_strMarginRight     = Request["txtMarginRight"];
				m_strMarginRightSpread     = Request["txtMarginRightSpread"];
				m_strStageSpacing     = Request["txtStageSpacing"];
				m_strStageCount     = Request["txtStageCount"];
				m_strSwitchGenreList     = Request["txtSwitchGenreList"];
				UpdateMedia( act ) ;
			}
			else
			{
				// Read path: fills the fields from the current row for display.
				LoadData() ;
			}
		}

		/// <summary>
		/// Binds one named parameter on the shared command and maps a null string to DBNull.Value,
		/// so the database receives NULL.
		/// </summary>
		private void AddParam( string p_strName, string p_strValue )
		{
			// The cast to object lets ?? choose between a string and DBNull; without it the two
			// operands have no common type.
			m_sqlCmd.Parameters.Add( new OracleParameter( p_strName, (object)p_strValue ?? DBNull.Value ) ) ;
		}

		/// <summary>
		/// Binds the nineteen data columns shared by insert and update; each caller adds the key
		/// parameters (NewsID, NewMediaID, MediaID) itself.
		/// </summary>
		private void AddMediaParams()
		{
			AddParam( "MediaName", m_strMediaName ) ;
			AddParam( "PressID", m_strPressID ) ;
			AddParam( "OutPutCommandPlane", m_strOutPutCommandPlane ) ;
			AddParam( "OutPutCommandSpread", m_strOutPutCommandSpread ) ;
			AddParam( "OutPutCommandPlaneColor", m_strOutPutCommandPlaneColor ) ;
			AddParam( "OutPutCommandSpreadColor", m_strOutPutCommandSpreadColor ) ;
			AddParam( "ProcessCount", m_strProcessCount ) ;
			AddParam( "PaperHeight", m_strPaperHeight ) ;
			AddParam( "PaperWidth", m_strPaperWidth ) ;
			AddParam( "PaperWidthSpread", m_strPaperWidthSpread ) ;
			AddParam( "MarginTop", m_strMarginTop ) ;
			AddParam( "MarginLeft", m_strMarginLeft ) ;
			AddParam( "MarginLeftSpread", m_strMarginLeftSpread ) ;
			AddParam( "MarginBottom", m_strMarginBottom ) ;
			AddParam( "MarginRight", m_strMarginRight ) ;
			AddParam( "MarginRightSpread", m_strMarginRightSpread ) ;
			AddParam( "StageSpacing", m_strStageSpacing ) ;
			AddParam( "StageCount", m_strStageCount ) ;
			AddParam( "SwitchGenreList", m_strSwitchGenreList ) ;
		}

		/// <summary>
		/// Runs two queries in sequence on the shared command: first the newspaper name, then the
		/// media row.
		/// </summary>
		private void LoadData()
		{
			m_sqlCmd.Parameters.Clear() ;
			AddParam( "NewsID", m_strNewsID ) ;
			m_sqlCmd.CommandText = "select nvl(NewsName,' ') from mNewsName where NewsID=:NewsID " ;
			// nvl keeps a NULL name castable to string. If no mNewsName row exists, ExecuteScalar
			// returns null and the cast leaves m_strNewsName null.
			m_strNewsName = (string)m_sqlCmd.ExecuteScalar() ;

			m_sqlCmd.Parameters.Clear() ;
			AddParam( "NewsID", m_strNewsID ) ;
			AddParam( "MediaID", m_strMediaID ) ;
			// Text columns default to a single space and numeric ones to 0, so the reads below
			// need no DBNull check. SwitchGenreList is the exception and is handled separately.
			m_sqlCmd.CommandText = "select (nvl(MediaName,' ')) MediaName,(nvl(External2ID,' ')) External2ID, (nvl(OutPutCommandPlane,' ')) OutPutCommandPlane, (nvl(OutPutCommandSpread,' ')) OutPutCommandSpread, (nvl(OutPutCommandPlaneColor,' ')) OutPutCommandPlaneColor, (nvl(OutPutCommandSpreadColor,' ')) OutPutCommandSpreadColor,  nvl(ProcessCount,0) as ProcessCount, nvl(PaperHeight,0) as PaperHeight, nvl(PaperWidth,0) as PaperWidth, nvl(PaperWidthSpread,0) as PaperWidthSpread, nvl(MarginTop,0) as MarginTop, nvl(MarginLeft,0) as MarginLeft, nvl(MarginLeftSpread,0) as MarginLeftSpread, nvl(MarginBottom,0) as MarginBottom, nvl(MarginRight,0) as MarginRight, nvl(MarginRightSpread,0) as MarginRightSpread, nvl(StageSpacing,0) as StageSpacing, nvl(StageCount,0) as StageCount,  nvl(SwitchGenreList,'') as SwitchGenreList  from mMedia  where NewsID=:NewsID  and MediaID=:MediaID " ;
			m_sqlDR = m_sqlCmd.ExecuteReader() ;

			if( m_sqlDR.Read() )
			{
				// Trim turns the ' ' placeholder back into an empty string, so a NULL MediaName
				// shows as ''.
				m_strMediaName = ((string)m_sqlDR["MediaName"]).Trim() ;
				m_strPressID = ((string)m_sqlDR["External2ID"]).Trim() ;
				m_strOutPutCommandPlane = ((string)m_sqlDR["OutPutCommandPlane"]).Trim() ;
				m_strOutPutCommandSpread = ((string)m_sqlDR["OutPutCommandSpread"]).Trim() ;
				m_strOutPutCommandPlaneColor = ((string)m_sqlDR["OutPutCommandPlaneColor"]).Trim() ;
				m_strOutPutCommandSpreadColor = ((string)m_sqlDR["OutPutCommandSpreadColor"]).Trim() ;
				// Numbers come through ToString, so a NULL ProcessCount displays as '0' rather
				// than blank.
				m_strProcessCount = m_sqlDR["ProcessCount"].ToString() ;
				m_strPaperHeight = m_sqlDR["PaperHeight"].ToString() ;
				m_strPaperWidth = m_sqlDR["PaperWidth"].ToString() ;
				m_strPaperWidthSpread = m_sqlDR["PaperWidthSpread"].ToString() ;
				m_strMarginTop = m_sqlDR["MarginTop"].ToString() ;
				m_strMarginLeft = m_sqlDR["MarginLeft"].ToString() ;
				m_strMarginLeftSpread = m_sqlDR["MarginLeftSpread"].ToString() ;
				m_strMarginBottom = m_sqlDR["MarginBottom"].ToString() ;
				m_strMarginRight = m_sqlDR["MarginRight"].ToString() ;
				m_strMarginRightSpread = m_sqlDR["MarginRightSpread"].ToString() ;
				m_strStageSpacing = m_sqlDR["StageSpacing"].ToString() ;
				m_strStageCount = m_sqlDR["StageCount"].ToString() ;
				// Uses ToString instead of a string cast because nvl with '' still yields NULL in
				// Oracle. DBNull.ToString() gives an empty string where a cast would throw.
				m_strSwitchGenreList = m_sqlDR["SwitchGenreList"].ToString() ;
			}
			else
			{
				// With no matching row, for example a new media or a missing MID, every field is
				// left empty for the form.
				m_strMediaName     = "";
				m_strPressID     = "";
				m_strOutPutCommandPlane     = "";
				m_strOutPutCommandSpread     = "";
				m_strOutPutCommandPlaneColor     = "";
				m_strOutPutCommandSpreadColor     = "";
				m_strProcessCount     = "";
				m_strPaperHeight     = "";
				m_strPaperWidth     = "";
				m_strPaperWidthSpread     = "";
				m_strMarginTop     = "";
				m_strMarginLeft     = "";
				m_strMarginLeftSpread     = "";
				m_strMarginBottom     = "";
				m_strMarginRight     = "";
				m_strMarginRightSpread     = "";
				m_strStageSpacing     = "";
				m_strStageCount     = "";
				m_strSwitchGenreList = "";
			}
			m_sqlDR.Close() ;
		}

		/// <summary>
		/// Runs the main statement for p_strAction, a follow-up on mStyle for insert and delete,
		/// then releases the newspaper lock and ends the response. Each ExecuteNonQuery commits on
		/// its own with no enclosing transaction. If one throws, the statements that already ran
		/// stay applied.
		/// </summary>
		private void UpdateMedia( string p_strAction )
		{
			string cmdstr ;

			m_sqlCmd.Parameters.Clear() ;
			// Only the exact strings 'delete' and 'insert' are special; any other ACT value falls
			// through to the update branch.
			if( p_strAction == "delete" )
			{
				cmdstr = "delete from mMedia " 
					+ " where NewsID=:NewsID " 
					+ " and MediaID=:MediaID  " ;
				AddParam( "NewsID", m_strNewsID ) ;
				AddParam( "MediaID", m_strMediaID ) ;
			}
			else if( p_strAction == "insert" )
			{
				cmdstr = "insert into mMedia ("
					+ " NewsID, MediaID, MediaName, External2ID, OutPutCommandPlane, OutPutCommandSpread, OutPutCommandPlaneColor, OutPutCommandSpreadColor, ProcessCount," 
					+	"PaperHeight,PaperWidth,PaperWidthSpread,MarginTop,MarginLeft,MarginLeftSpread,MarginBottom,MarginRight,MarginRightSpread,StageSpacing,StageCount " 
					+    ", SwitchGenreList" 
					+ " ) "
					+ " values (:NewsID"
					+ ",:NewMediaID"
					+ ",:MediaName"
					+ ",:PressID"
					+ ", :OutPutCommandPlane"
					+ ", :OutPutCommandSpread"
					+ ",:OutPutCommandPlaneColor"
					+ ", :OutPutCommandSpreadColor"
					+ ",:ProcessCount"

					+ ",:PaperHeight"
					+ ",:PaperWidth"
					+ ",:PaperWidthSpread"
					+ ",:MarginTop"
					+ ",:MarginLeft"
					+ ",:MarginLeftSpread"
					+ ",:MarginBottom"
					+ ",:MarginRight"
					+ ",:MarginRightSpread"
					+ ",:StageSpacing"
					+ ",:StageCount"
					+ ", :SwitchGenreList"
					+ ") " ;
				AddParam( "NewsID", m_strNewsID ) ;
				// The new row's key comes from the txtMediaID form field, not from MID.
				AddParam( "NewMediaID", Request["txtMediaID"] ) ;
				AddMediaParams() ;
			}
			else
			{
				cmdstr = "update mMedia " 
					+ " set MediaID=:NewMediaID"
					+ ", MediaName=:MediaName"
					+ ", External2ID=:PressID"
					+ ", OutPutCommandPlane=:OutPutCommandPlane"
					+ ", OutPutCommandSpread=:OutPutCommandSpread"
					+ ", OutPutCommandPlaneColor=:OutPutCommandPlaneColor"
					+ ", OutPutCommandSpreadColor=:OutPutCommandSpreadColor"
					+ ", ProcessCount=:ProcessCount"
					+ ",PaperHeight=:PaperHeight"
					+ ",PaperWidth=:PaperWidth"
					+ ",PaperWidthSpread=:PaperWidthSpread"
					+ ",MarginTop=:MarginTop"
					+ ",MarginLeft=:MarginLeft"
					+ ",MarginLeftSpread=:MarginLeftSpread"
					+ ",MarginBottom=:MarginBottom"
					+ ",MarginRight=:MarginRight"
					+ ",MarginRightSpread=:MarginRightSpread"
					+ ",StageSpacing=:StageSpacing"
					+ ",StageCount=:StageCount"
					+    ", SwitchGenreList=:SwitchGenreList" 
					+ " where NewsID=:NewsID " 
					+ " and MediaID=:MediaID " ;
				// NewMediaID sets the new key while MediaID selects the old one, so the update can
				// rename the row. For example, MID=05 with txtMediaID=07 moves row 05 to 07.
				AddParam( "NewMediaID", Request["txtMediaID"] ) ;
				AddMediaParams() ;
				AddParam( "NewsID", m_strNewsID ) ;
				AddParam( "MediaID", m_strMediaID ) ;
				
			}
			m_sqlCmd.CommandText = cmdstr ;
			m_sqlCmd.ExecuteNonQuery() ;

			if( p_strAction == "insert" )
			{
				// mStyleへもコピー
				cmdstr = "insert into mStyle  select NewsID,:NewMediaID,StyleID,StyleName,IsDefault,ShortName,ExternalID from mStyle where NewsID=:NewsID and MediaID=(select min(MediaID) from mStyle where NewsID=:NewsID) " ;
				// Copies the style rows of the lowest MediaID under this NewsID to the new media.
				// For example, with styles stored for media 01 and 03, the 01 rows are duplicated
				// with MediaID set to txtMediaID. If the newspaper has no mStyle rows, min() is
				// NULL and nothing is inserted.
				m_sqlCmd.Parameters.Clear() ;
				AddParam( "NewMediaID", Request["txtMediaID"] ) ;
				AddParam( "NewsID", m_strNewsID ) ;
				m_sqlCmd.CommandText = cmdstr ;
				m_sqlCmd.ExecuteNonQuery() ;
			}
			else if( p_strAction == "delete" )
			{
				// mStyleも削除
				cmdstr = "delete from mStyle " 
					+ " where NewsID=:NewsID " 
					+ " and MediaID=:MediaID  " ;
				m_sqlCmd.Parameters.Clear() ;
				AddParam( "NewsID", m_strNewsID ) ;
				AddParam( "MediaID", m_strMediaID ) ;
				m_sqlCmd.CommandText = cmdstr ;
				m_sqlCmd.ExecuteNonQuery() ;
			}

			
			// Runs for every action and clears LockUser, LockTime and LockAddr on the newspaper
			// once the write has finished.
			cmdstr="update mNewsName " 
				+" set LockUser='',LockTime='',LockAddr='' " 
				+" where NewsID=:NewsID " ;
			m_sqlCmd.Parameters.Clear() ;
			AddParam( "NewsID", m_strNewsID ) ;
			m_sqlCmd.CommandText = cmdstr ;
			m_sqlCmd.ExecuteNonQuery() ;

			// The script calls goBack on the opening window and closes this popup; Response.End
			// then stops the page so nothing else is rendered.
			Response.Write(" <script language='jscript'>window.opener.goBack();window.close();</script>") ;
			Response.End();
		}
		private void Page_Unload(object sender, System.EventArgs e)
		{
			// Closes the connection opened in Page_Load.
			m_sqlConn.Close() ;
		}

		#region Web フォーム デザイナで生成されたコード 
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load and Unload handlers are
		/// attached before those events fire.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: この呼び出しは、ASP.NET Web フォーム デザイナで必要です。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。コードの内容を
		/// コード エディタで修正しないでください。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Unload += new System.EventHandler(this.Page_Unload);

		}
		#endregion


	}
}
