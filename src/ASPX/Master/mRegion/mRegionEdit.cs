/*
 * Page for editing one region row, identified by the NID, MID and RID request values. Page_Load
 * opens the Oracle connection, which Page_Unload closes, and routes the request on ACT. Without
 * ACT, LoadData fills public fields with the news name, the media name and the region's stored
 * values. With ACT, Update_mRegion reads the posted fields and checks that both adjust values are
 * integers. It then runs an insert, update or delete on mRegion, blanks the news row's lock
 * columns, and writes a script that calls the opener's goBack and closes the window.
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
	/// mRegionEdit の概要の説明です。
	/// </summary>
	public class mRegionEdit : System.Web.UI.Page
	{
		public System.Data.OracleClient.OracleConnection m_sqlConn;
		private System.Data.OracleClient.OracleCommand m_sqlCmd;
		public System.Data.OracleClient.OracleDataReader m_sqlDR;
		public string m_strNewsID, m_strNewsName;
		public string m_strMediaID, m_strMediaName;
		public string m_strRegionID, m_strRegionName,m_strRegionMark,m_strSubTitle,m_strCooPerater;
		/// <summary>
		/// Both adjust values are kept as text here for display; Update_mRegion converts them to
		/// ints before they are written.
		/// </summary>
		public string m_strSeriesAdjust,m_strDateAdjust;

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection( Constants.IDS_CONNECTION );
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			m_strNewsID = Request["NID"];
			m_strMediaID = Request["MID"];
			m_strRegionID = Request["RID"];

			string sAct = Request["ACT"];
			// Any ACT value goes to Update_mRegion, but only "insert", "update" and "delete"
			// change mRegion.
			if ( sAct == null ) LoadData();
			else Update_mRegion( sAct );
		}

		private void LoadData()
		{
			string strSQL;

			strSQL = "select nvl(NewsName,' ') from mNewsName where NewsID=:pNewsID ";
			m_sqlCmd.CommandText = strSQL;
			// The parameters are not cleared in LoadData, so pNewsID and pMediaID stay bound for
			// the queries that follow.
			AddParameter( "pNewsID", m_strNewsID );
			m_strNewsName = (string) m_sqlCmd.ExecuteScalar();

			strSQL = "select nvl(MediaName,' ') from mMedia where NewsID=:pNewsID and MediaID=:pMediaID ";
			m_sqlCmd.CommandText = strSQL;
			AddParameter( "pMediaID", m_strMediaID );
			m_strMediaName = (string) m_sqlCmd.ExecuteScalar();

			strSQL = "select nvl(RegionName,' ') RegionName, nvl(RegionMark,' ') RegionMark," +
				" nvl(SubTitle,' ') SubTitle, nvl(CooPerater,' ') CooPerater , SeriesAdjust, DateAdjust" +
				" from mRegion  where NewsID=:pNewsID  and MediaID=:pMediaID  " +
				" and RegionID=:pRegionID ";
			m_sqlCmd.CommandText = strSQL;
			AddParameter( "pRegionID", m_strRegionID );
			m_sqlDR = m_sqlCmd.ExecuteReader();
			// When no row matches RID, the region fields stay null and the form shows nothing for
			// them.
			if ( m_sqlDR.Read() )
			{
				m_strRegionName = ((string) m_sqlDR["RegionName"]).Trim();
				m_strRegionMark = ((string) m_sqlDR["RegionMark"]).Trim();
				m_strSubTitle = ((string) m_sqlDR["SubTitle"]).Trim();
				m_strCooPerater = ((string) m_sqlDR["CooPerater"]).Trim();
				// These two columns have no nvl, so a database null arrives as DBNull, which
				// Convert.ToString turns into an empty string.
				m_strSeriesAdjust = Convert.ToString( m_sqlDR["SeriesAdjust"] );
				m_strDateAdjust = Convert.ToString( m_sqlDR["DateAdjust"] );
			}
			// The reader is closed here so the connection is free for other commands.
			m_sqlDR.Close();
		}

		private void Update_mRegion( string p_strAction )
		{
			m_strRegionName = Request["txtRegionName"];
			m_strRegionMark = Request["txtRegionMark"];
			m_strSubTitle = Request["txtSubTitle"];
			m_strCooPerater = Request["txtCooPerater"];
			m_strSeriesAdjust = Request["txtSeriesAdjust"];
			m_strDateAdjust = Request["txtDateAdjust"];
			int nSeriesAdjust = 0;
			int nDateAdjust = 0;
			// Convert.ToInt32 returns 0 for a null string, so a missing field stores 0. Text such
			// as "abc" raises FormatException, and a value such as "99999999999" raises
			// OverflowException; both are caught as SystemException.
			try
			{
				nSeriesAdjust = Convert.ToInt32( m_strSeriesAdjust );
				nDateAdjust = Convert.ToInt32( m_strDateAdjust );
			}
			catch ( SystemException )
			{
				// 数値でない入力は登録せず、入力画面へ戻す
				Response.Write( "<center><font size='+1' color='red'><b>号数調整・日付調整は数値で入力してください｡</b></font><br><br>" +
					"<input type='button' value='&nbsp;戻る&nbsp;' onclick='history.back()'></center>" );
				// Response.End stops the request here, so no SQL runs for invalid input.
				Response.End();
			}
			string strSQL = null;

			// The key parameters are bound once before the branch, because the insert, the update
			// and the delete all use them.
			m_sqlCmd.Parameters.Clear();
			AddParameter( "pNewsID", m_strNewsID );
			AddParameter( "pMediaID", m_strMediaID );
			AddParameter( "pRegionID", m_strRegionID );

			// Any other action changes no mRegion row, but the lock release and the closing script
			// below still run.
			if ( p_strAction == "insert" )
			{
				strSQL = "insert into mRegion ( NewsID,MediaID,RegionID,RegionName, " +
					"RegionMark,SubTitle,CooPerater,SeriesAdjust,DateAdjust" +
					" )  values ( :pNewsID,:pMediaID,:pRegionID," +
					":pRegionName,:pRegionMark,:pSubTitle,:pCooPerater," +
					":pSeriesAdjust,:pDateAdjust ) ";
				m_sqlCmd.CommandText = strSQL;
				AddParameter( "pRegionName", m_strRegionName );
				AddParameter( "pRegionMark", m_strRegionMark );
				AddParameter( "pSubTitle", m_strSubTitle );
				AddParameter( "pCooPerater", m_strCooPerater );
				// The converted ints are bound, not the posted text.
				AddParameter( "pSeriesAdjust", nSeriesAdjust );
				AddParameter( "pDateAdjust", nDateAdjust );
				m_sqlCmd.ExecuteNonQuery();
			}
			else if ( p_strAction == "update" )
			{
				strSQL = "update mRegion  set RegionName=:pRegionName, " +
					"RegionMark=:pRegionMark, SubTitle=:pSubTitle," + 
					" CooPerater=:pCooPerater, SeriesAdjust=:pSeriesAdjust" +
					", DateAdjust=:pDateAdjust" +
					" where NewsID=:pNewsID  and MediaID=:pMediaID " +
					" and RegionID=:pRegionID ";
				m_sqlCmd.CommandText = strSQL;
				AddParameter( "pRegionName", m_strRegionName );
				AddParameter( "pRegionMark", m_strRegionMark );
				AddParameter( "pSubTitle", m_strSubTitle );
				AddParameter( "pCooPerater", m_strCooPerater );
				AddParameter( "pSeriesAdjust", nSeriesAdjust );
				AddParameter( "pDateAdjust", nDateAdjust );
				m_sqlCmd.ExecuteNonQuery();
			}
			else if ( p_strAction == "delete" )
			{
				strSQL = "delete from mRegion  where NewsID=:pNewsID  and MediaID=" +
							":pMediaID  and RegionID=:pRegionID ";
				m_sqlCmd.CommandText = strSQL;
				// The delete uses only the three key parameters bound above.
				m_sqlCmd.ExecuteNonQuery();
			}

			// The lock columns are blanked after every action, including a delete.
			strSQL = "update mNewsName  set LockUser='',LockTime='',LockAddr=''  " +
				" where NewsID=:pNewsID ";
			m_sqlCmd.CommandText = strSQL;
			// The parameters are cleared so that pNewsID is the only one bound for this statement.
			m_sqlCmd.Parameters.Clear();
			AddParameter( "pNewsID", m_strNewsID );
			m_sqlCmd.ExecuteNonQuery();

			Response.Write(" <script language='jscript'>" +
				" window.opener.goBack();" +
				" window.close();</script>");
			Response.End();
		}

		private void AddParameter( string p_strName, object p_objValue )
		{
			// A null value is sent as DBNull.Value, so a missing text field is stored as a
			// database null.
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
