/*
 * Code behind for the page list. Page_Load opens the Oracle connection, copies the schedule key
 * and list filter values from the request into public fields, and sends the user to
 * SessionTimeout.htm when the session holds no user ID. Page_Unload closes the connection.
 */
using System;
using System.Data.OracleClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PELMERIO
{
	/// <summary>
	/// Summary description for PageList.
	/// </summary>
	public class PageList : System.Web.UI.Page
	{
		private OracleConnection			m_sqlConn;
		private OracleCommand				m_sqlCmd;

		public  string					m_strNewsID;
		public  string					m_strMediaID;
		public  string					m_strNewsDate;
		public  string					m_strSectionID;
		public  string					m_strEditionID;
		public  string					m_strSeriesID;
		public  string					m_strUserID;
		public  string					m_strDateType;
		public  string					m_strDateBegin;
		public  string					m_strDateEnd;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			m_strNewsID						= Request["NewsID"];
			m_strMediaID					= Request["MediaID"];
			m_strDateType					= Request["DateType"];
			m_strDateBegin				= Request["DateBegin"];
			m_strDateEnd					= Request["DateEnd"];
			m_strNewsDate					= Request["NewsDate"];
			m_strSectionID				= Request["SectionID"];
			m_strEditionID				= Request["EditionID"];
			m_strSeriesID					= Request["SeriesID"];

		  // The user ID comes from the session, not the request, and a blank or whitespace-only
		  // value counts as timed out. Response.Redirect ends the response by default.
		  m_strUserID						= (string)Session["UserID"];

			if(m_strUserID == null || m_strUserID.Trim() == "")
			  Response.Redirect("SessionTimeout.htm");
		}

		private void Page_Unload(object sender, System.EventArgs e)
		{
		  m_sqlConn.Close();
	  }

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Unload += new System.EventHandler(this.Page_Unload);
		}
		#endregion
	}
}
