/*
 * Page listing the regions of one media item of one newspaper, keyed by the NID and MID request
 * values. Page_Load opens the Oracle connection and looks up the news name and media name. It then
 * computes the next free RegionID and leaves a reader over that media item's regions open in
 * m_sqlDR. The parameters are never cleared, so each one added stays bound by name for every later
 * statement on the shared command. Page_Unload closes the connection, which ends the reader as
 * well.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.OracleClient;

namespace PELMERIO.ASPX.Master.mRegion
{
	/// <summary>
	/// mRegion の概要の説明です。
	/// </summary>
	public class mRegion : System.Web.UI.Page
	{
		public System.Data.OracleClient.OracleConnection m_sqlConn;
		private System.Data.OracleClient.OracleCommand m_sqlCmd;
		public System.Data.OracleClient.OracleDataReader m_sqlDR;
		public string m_strNewsID, m_strNewsName;
		public string m_strMediaID, m_strMediaName;
		public int m_nNewRegionID;

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection( Constants.IDS_CONNECTION );
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			m_strNewsID = Request["NID"];
			m_strMediaID = Request["MID"];
			m_sqlCmd.CommandText = "select nvl(NewsName,' ') from mNewsName where NewsID=:pNewsID ";
			AddParameter( "pNewsID", m_strNewsID );
			// nvl turns a null name into one space; when no row matches, ExecuteScalar returns
			// null, and casting null to string still succeeds.
			m_strNewsName = (string) m_sqlCmd.ExecuteScalar();

			m_sqlCmd.CommandText = "select nvl(MediaName,' ') from mMedia where NewsID=:pNewsID and MediaID=:pMediaID ";
			// pNewsID from the query above stays in the collection, so this statement and the two
			// below bind both key parameters.
			AddParameter( "pMediaID", m_strMediaID );
			m_strMediaName = (string) m_sqlCmd.ExecuteScalar();

			// Example: with RegionIDs 1, 2 and 5 the result is 6; with no regions max is null, so
			// nvl(null,0)+1 gives 1.
			m_sqlCmd.CommandText =
				"select nvl(max(RegionID),0) + 1 NewRegionID  from mRegion  " +
				" where NewsID=:pNewsID  and MediaID=:pMediaID ";
			// Convert.ToInt32 is needed because Oracle returns the number as a decimal, not an
			// int.
			m_nNewRegionID = Convert.ToInt32( m_sqlCmd.ExecuteScalar() );

			m_sqlCmd.CommandText =
				"select RegionID,nvl(RegionName,' ') RegionName, nvl(RegionMark,' ') RegionMark,"+ 
				" nvl(SubTitle,' ') SubTitle, nvl(CooPerater,' ') CooPerater , SeriesAdjust, DateAdjust" +
				" from mRegion  where NewsID=:pNewsID  and MediaID=:pMediaID  " +
				" order by RegionID  ";
			// The reader stays open after Page_Load so its rows can still be read later in the
			// request.
			m_sqlDR = m_sqlCmd.ExecuteReader();
		}

		private void AddParameter( string p_strName, object p_objValue )
		{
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
