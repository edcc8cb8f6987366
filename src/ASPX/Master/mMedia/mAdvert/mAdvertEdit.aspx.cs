/*
 * Adds, updates or deletes one row of mAdvertLocation, or shows it for editing, keyed by NewsID,
 * MediaID, AdvertType and LocateID from the query string. A request with ACT set writes to the
 * table. It then clears the lock columns on the mNewsName row, tells the opener window to go back,
 * closes the popup and ends the response. A request without ACT reads the news name, the media
 * name and the location row into public fields for the page to render. One command object is
 * reused throughout, so every statement resets its parameters before it runs.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OracleClient;

namespace PELMERIO.ASPX.Master.mMedia.mAdvert
{
	/// <summary>
	/// mAdvertEdit 的摘要描述。
	/// </summary>
	public class mAdvertEdit : System.Web.UI.Page
	{
		/// <summary>
		/// Opened in Page_Load and closed in Page_Unload; every query in the request runs on this
		/// one connection.
		/// </summary>
		public OracleConnection m_sqlConn;
		private OracleCommand m_sqlCmd;
		public OracleDataReader m_sqlDR;
		public string m_strNewsID;
		public string m_strNewsName;
		public string m_strMediaID;
		public string m_strMediaName;
		public string m_strAdvertType;
		public string m_strLocateID;
		public string m_strLocateName;
		public string m_strExternalID;
		public int m_nStages;
		/// <summary>
		/// Position fields hold the form's decimal values times 100, rounded to whole numbers; the
		/// database stores these scaled integers.
		/// </summary>
		public int m_nLeft;
		public int m_nTop;
		public string m_strPageStyle;
		public int m_nFrameTop;
		public int m_nFrameHeight;

		/// <summary>
		/// Binds a missing request value as DBNull, so an absent form field is stored as NULL and
		/// does not cause a binding error.
		/// </summary>
		private void AddParameter ( string strName, string strValue )
		{
			if ( strValue == null )
				m_sqlCmd.Parameters.Add ( new OracleParameter ( strName, DBNull.Value ) ) ;
			else
				m_sqlCmd.Parameters.Add ( new OracleParameter ( strName, strValue ) ) ;
		}

		/// <summary>
		/// Clears all earlier parameters, then binds the four key columns that every statement on
		/// mAdvertLocation filters on; any extra parameters must be added after this call.
		/// </summary>
		private void SetKeyParameters ()
		{
			m_sqlCmd.Parameters.Clear () ;
			AddParameter ( "NewsID", m_strNewsID ) ;
			AddParameter ( "MediaID", m_strMediaID ) ;
			AddParameter ( "AdvertType", m_strAdvertType ) ;
			AddParameter ( "LocateID", m_strLocateID ) ;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection ( Constants.IDS_CONNECTION ) ;

			m_sqlCmd = new OracleCommand () ;
			m_sqlCmd.Connection = m_sqlConn ;
			m_sqlConn.Open () ;
			// A missing or blank NID falls back to the configured default news ID.
			m_strNewsID = Request["NID"];
			if (m_strNewsID == null || m_strNewsID.Trim () == "") 
				m_strNewsID = Constants.IDS_NEWSID;
			m_strMediaID = Request["MID"];
			m_strAdvertType = Request["AID"];
			m_strLocateID = Request["LID"];

			// ENT saves the form and DEL removes the row; any other non-null ACT only releases the
			// lock and closes the window.
			string strSQL, strACT = Request["ACT"];
			if (strACT != null)
			{
				if (strACT == "ENT")
				{
					m_strLocateName = Request["txtLocateName"];
					m_strExternalID = Request["txtExternalID"];
					try
					{
						// Convert.ToByte limits Stages to 0–255, so 300 or -1 throws an
						// OverflowException and is caught below; a field that was not posted
						// converts to 0.
						m_nStages = Convert.ToByte ( Request["txtStages"] ) ;
						// Example: txtLeft "2.5" becomes 250; Math.Round uses banker's rounding,
						// so 0.125 gives 12.5, which rounds to 12.
						m_nLeft = (int) Math.Round ( Convert.ToDouble ( Request["txtLeft"] ) * 100 ) ;
						m_nTop = (int) Math.Round ( Convert.ToDouble ( Request["txtTop"] ) * 100 ) ;
						m_nFrameTop = (int) Math.Round ( Convert.ToDouble ( Request["txtFrameTop"] ) * 100 ) ;
						m_nFrameHeight = (int) Math.Round ( Convert.ToDouble ( Request["txtFrameHeight"] ) * 100 ) ;
					}
					catch ( SystemException )
					{
						// 数値でない入力は登録せず、入力画面へ戻す
						Response.Write ( "<center><font size='+1' color='red'><b>段数・位置は数値で入力してください｡</b></font><br><br>" +
							"<input type='button' value='&nbsp;戻る&nbsp;' onclick='history.back()'></center>" ) ;
						// Response.End stops the request here, so nothing is written after a bad
						// numeric entry.
						Response.End () ;
					}
					m_strPageStyle = Request["PageStyle"];

					// Counts matching key rows to choose between insert and update; 0 means the
					// location does not exist yet.
					m_sqlCmd.CommandText = "select count(LocateID) from mAdvertLocation " +
	                        " where NewsID=:NewsID " + 
						    " and MediaID=:MediaID " +
						    " and AdvertType=:AdvertType " + 
						    " and LocateID=:LocateID";
					SetKeyParameters () ;
					int iCount = Convert.ToInt32 ( m_sqlCmd.ExecuteScalar () ) ;
					if ( iCount == 0 )
					{
						// The numeric values are ints that were converted above and go straight
						// into the SQL text; the free-text columns are bound as parameters.
						strSQL = "insert into mAdvertLocation ( NewsID,MediaID,AdvertType,LocateID,LocateName,ExternalID,Stages,LocateLeft,LocateTop,PageStyle, FrameTop,FrameHeight ) " +
							" values (:NewsID,:MediaID,:AdvertType,:LocateID," + 
							":LocateName,:ExternalID," + m_nStages + "," + m_nLeft + "," + m_nTop + ",:PageStyle, " + m_nFrameTop + "," + m_nFrameHeight + " )  " ;
						m_sqlCmd.CommandText = strSQL ;
						// The key parameters were cleared and rebound after the count query, so
						// the statement text and its parameter list stay in step.
						SetKeyParameters () ;
						AddParameter ( "LocateName", m_strLocateName ) ;
						AddParameter ( "ExternalID", m_strExternalID ) ;
						AddParameter ( "PageStyle", m_strPageStyle ) ;
						m_sqlCmd.ExecuteNonQuery () ;
					}
					else
					{
						strSQL = "update mAdvertLocation " +
							" set LocateName=:LocateName,ExternalID=:ExternalID,Stages=" + m_nStages + ",LocateLeft=" + m_nLeft + ",LocateTop=" + m_nTop + ",PageStyle=:PageStyle, FrameTop=" + m_nFrameTop + ",FrameHeight=" + m_nFrameHeight +
							"  where NewsID=:NewsID " + 
							" and MediaID=:MediaID " +
							" and AdvertType=:AdvertType " + 
							" and LocateID=:LocateID";
						m_sqlCmd.CommandText = strSQL ;
						SetKeyParameters () ;
						AddParameter ( "LocateName", m_strLocateName ) ;
						AddParameter ( "ExternalID", m_strExternalID ) ;
						AddParameter ( "PageStyle", m_strPageStyle ) ;
						m_sqlCmd.ExecuteNonQuery () ;
					}
				}
				else if (strACT == "DEL")
				{
					m_sqlCmd.CommandText = "delete from mAdvertLocation " +
						" where NewsID=:NewsID " + 
						" and MediaID=:MediaID " +
						" and AdvertType=:AdvertType " + 
						" and LocateID=:LocateID";
					SetKeyParameters () ;
					m_sqlCmd.ExecuteNonQuery () ;
				}

				// Runs after every action, including an unrecognised one, and blanks LockUser,
				// LockTime and LockAddr on the news row.
				strSQL = "update mNewsName " +
					" set LockUser='',LockTime='',LockAddr='' " +
				    " where NewsID=:NewsID ";
				m_sqlCmd.CommandText = strSQL ;
				m_sqlCmd.Parameters.Clear () ;
				AddParameter ( "NewsID", m_strNewsID ) ;
				m_sqlCmd.ExecuteNonQuery () ;
				// Asks the opener page to refresh via its goBack function and closes this popup;
				// Response.End then stops the display queries below from running.
				Response.Write(" <script language='jscript'>window.opener.goBack();window.close();</script>");
				Response.End();
			}

			m_sqlCmd.CommandText = "select nvl(NewsName,' ') from mNewsName " +
	                        "where NewsID=:NewsID";
			m_sqlCmd.Parameters.Clear () ;
			AddParameter ( "NewsID", m_strNewsID ) ;
			// ExecuteScalar returns null when no row matches, so the name field is null rather
			// than a blank.
			m_strNewsName = (string) m_sqlCmd.ExecuteScalar () ;

			m_sqlCmd.CommandText = "select nvl(MediaName,' ') from mMedia " +
					"where NewsID=:NewsID" +
					" and MediaID=:MediaID ";
			m_sqlCmd.Parameters.Clear () ;
			AddParameter ( "NewsID", m_strNewsID ) ;
			AddParameter ( "MediaID", m_strMediaID ) ;
			m_strMediaName = (string) m_sqlCmd.ExecuteScalar () ;

			// nvl supplies defaults such as 0 and '00', so the casts below never see DBNull.
			m_sqlCmd.CommandText = "select AdvertType,LocateID,nvl(LocateName,' ') LocateName,nvl(ExternalID,' ') ExternalID,nvl(Stages,0) Stages,nvl(LocateLeft,0) LocateLeft,nvl(LocateTop,0) LocateTop,nvl(PageStyle,'00') PageStyle " +
				",nvl(FrameTop,0) FrameTop,nvl(FrameHeight,0) FrameHeight " +
				" from mAdvertLocation " +
				" where NewsID=:NewsID " + 
				" and MediaID=:MediaID " +
				" and AdvertType=:AdvertType " + 
				" and LocateID=:LocateID " ;
			SetKeyParameters () ;
			m_sqlDR = m_sqlCmd.ExecuteReader () ;
			if (m_sqlDR.Read () )
			{
				// LocateName, ExternalID and PageStyle are trimmed to drop the single-space
				// default that nvl supplies.
				m_strLocateName = ((string) m_sqlDR["LocateName"]).Trim () ;
				m_strExternalID = ((string) m_sqlDR["ExternalID"]).Trim () ;
				m_nStages = Convert.ToInt32 ( m_sqlDR["Stages"] );
				m_nLeft = Convert.ToInt32 ( m_sqlDR["LocateLeft"] );
				m_nTop = Convert.ToInt32 ( m_sqlDR["LocateTop"] );
				m_strPageStyle = ((string) m_sqlDR["PageStyle"]).Trim () ;
				m_nFrameTop = Convert.ToInt32 ( m_sqlDR["FrameTop"] );
				m_nFrameHeight = Convert.ToInt32 ( m_sqlDR["FrameHeight"] );
			}
			else
			{
				// If no row is found, the same defaults are used as the nvl ones in the query, so
				// a new location starts blank at position 0 with style "00".
				m_strLocateName = "";
				m_strExternalID = "";
				m_nStages = 0 ;
				m_nLeft = 0 ;
				m_nTop = 0 ;
				m_strPageStyle = "00" ;
				m_nFrameTop = 0 ;
				m_nFrameHeight = 0 ;
			}
			m_sqlDR.Close () ;
		}

		private void Page_Unload(object sender, System.EventArgs e)
		{
			// Closes the shared connection opened in Page_Load.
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
