/*
 * Edits the seven basis path columns of one mMedia row, chosen by NID and MID. When ACT is ENT, it
 * writes the posted text fields, clears the lock columns on the news row, refreshes the opener
 * window, closes the popup and ends the response. Otherwise it reads the news name and the current
 * paths into public fields for display. NID has no default here, unlike the sibling pages.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OracleClient;

namespace PELMERIO.ASPX.Master.mMedia
{
	/// <summary>
	/// mMediaBasis 的摘要描述。
	/// </summary>
	public class mMediaBasis : System.Web.UI.Page
	{
		public OracleConnection m_sqlConn;
		private OracleCommand m_sqlCmd;
		public OracleDataReader m_sqlDR;
		public string m_strNewsID;
		public string m_strNewsName;
		public string m_strMediaID;
		public string m_strMediaName;
		public string m_strRightPage;
		public string m_strLeftPage;
		public string m_strSpreadA;
		public string m_strSpreadB;
		public string m_strSpreadC;
		public string m_strHead;
		public string m_strTail;

		/// <summary>
		/// Binds a missing request value as DBNull, so a path field that was not posted is saved as
		/// NULL.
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
			m_strMediaID = Request["MID"];

			string strSQL, strACT = Request["ACT"];
			if (strACT != null && strACT == "ENT")
			{
				// All seven paths are replaced together; a field missing from the post clears its
				// column instead of keeping the old value.
				m_sqlCmd.CommandText = "update mMedia " +
					" set BasisPathRightPage=:RightPage,BasisPathLeftPage=:LeftPage,BasisPathSpreadA=:SpreadA,BasisPathSpreadB=:SpreadB,BasisPathSpreadC=:SpreadC,BasisPathHead=:Head,BasisPathTail=:Tail " +
					" where NewsID=:NewsID " +
					" and MediaID=:MediaID " ;
				m_sqlCmd.Parameters.Clear () ;
				AddParameter ( "RightPage", Request["txtRightPage"] ) ;
				AddParameter ( "LeftPage", Request["txtLeftPage"] ) ;
				AddParameter ( "SpreadA", Request["txtSpreadA"] ) ;
				AddParameter ( "SpreadB", Request["txtSpreadB"] ) ;
				AddParameter ( "SpreadC", Request["txtSpreadC"] ) ;
				AddParameter ( "Head", Request["txtHead"] ) ;
				AddParameter ( "Tail", Request["txtTail"] ) ;
				// The key parameters are added last. They are bound by name, so their order does
				// not have to match where they appear in the SQL.
				AddParameter ( "NewsID", m_strNewsID ) ;
				AddParameter ( "MediaID", m_strMediaID ) ;
				m_sqlCmd.ExecuteNonQuery () ;

				// Releases the edit lock on the news row once the save is done.
				strSQL = "update mNewsName " +
					" set LockUser='',LockTime='',LockAddr='' " +
				    " where NewsID=:NewsID ";
				m_sqlCmd.CommandText = strSQL ;
				m_sqlCmd.Parameters.Clear () ;
				AddParameter ( "NewsID", m_strNewsID ) ;
				m_sqlCmd.ExecuteNonQuery () ;
				Response.Write(" <script language='jscript'>window.opener.goBack();window.close();</script>");
				// Response.End stops the request, so the read below runs only when nothing was
				// saved.
				Response.End();
			}

			m_sqlCmd.CommandText = "select nvl(NewsName,' ') from mNewsName " +
				"where NewsID=:NewsID ";
			m_sqlCmd.Parameters.Clear () ;
			AddParameter ( "NewsID", m_strNewsID ) ;
			m_strNewsName = (string) m_sqlCmd.ExecuteScalar () ;

			// nvl turns NULL paths into a single space, so the string casts below never see
			// DBNull.
			m_sqlCmd.CommandText = "select (nvl(MediaName,' ')) MediaName,(nvl(BasisPathRightPage,' ')) BasisPathRightPage," +
				"(nvl(BasisPathLeftPage,' ')) BasisPathLeftPage,(nvl(BasisPathSpreadA,' ')) BasisPathSpreadA," +
				"(nvl(BasisPathSpreadB,' ')) BasisPathSpreadB,(nvl(BasisPathSpreadC,' ')) BasisPathSpreadC," +
				"(nvl(BasisPathHead,' ')) BasisPathHead,(nvl(BasisPathTail,' ')) BasisPathTail " +
				" from mMedia where NewsID=:NewsID " +
				" and MediaID=:MediaID ";
			m_sqlCmd.Parameters.Clear () ;
			AddParameter ( "NewsID", m_strNewsID ) ;
			AddParameter ( "MediaID", m_strMediaID ) ;

			m_sqlDR = m_sqlCmd.ExecuteReader () ;
			// When no media row matches, the name and path fields keep their default null.
			if ( m_sqlDR.Read () )
			{
				m_strMediaName =  (string) m_sqlDR["MediaName"];
				m_strRightPage = (string) m_sqlDR["BasisPathRightPage"];
				m_strLeftPage = (string) m_sqlDR["BasisPathLeftPage"];
				m_strSpreadA = (string) m_sqlDR["BasisPathSpreadA"];
				m_strSpreadB = (string) m_sqlDR["BasisPathSpreadB"];
				m_strSpreadC = (string) m_sqlDR["BasisPathSpreadC"];
				m_strHead = (string) m_sqlDR["BasisPathHead"];
				m_strTail = (string) m_sqlDR["BasisPathTail"];
			}
			m_sqlDR.Close () ;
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
