/*
 * Edits the newspaper record in mNewsName: its name, DeviceID and DateType. Without ACT, Page_Load
 * reads the record for the default NewsID, creating it if absent, and loads the first two mDevice
 * rows into m_strDeviceInfo. With ACT it writes the posted values to the NID row, clears the lock
 * columns, and returns a script that refreshes the opener and closes the window.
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
	public class mNewsName : System.Web.UI.Page 
	{
		public OracleConnection m_sqlConn ;
		OracleCommand m_sqlCmd;
		public OracleDataReader m_sqlDR; 

		public string m_strNewsName ;
		public string m_strDeviceID ;
		public string m_strDateType;
		/// <summary>
		/// Two rows of [DeviceID, DeviceName], filled from mDevice in DeviceID order and padded
		/// when fewer than two devices exist.
		/// </summary>
		public string[,] m_strDeviceInfo = new string[2, 2] ;
		/// <summary>
		/// Viewing always uses this constant; saving replaces it with NID.
		/// </summary>
		public string m_strNewsID = Constants.IDS_NEWSID ;

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection( Constants.IDS_CONNECTION ) ;
			m_sqlCmd = new OracleCommand() ;
			m_sqlCmd.Connection = m_sqlConn ;
			m_sqlConn.Open() ;

			string act = Request["ACT"] ;
			// Only a missing ACT views; any present value, even an empty one, saves.
			if( act == null )
			{
				// å©óéÇËÇÃèÍçá
				m_sqlCmd.Parameters.Clear() ;
				AddParam( "NewsID", m_strNewsID ) ;
				// nvl defaults DeviceID and DateType to '01' and the name to ' ', which Trim turns
				// into ''.
				m_sqlCmd.CommandText = "select nvl(NewsName,' ') NewsName, nvl(DeviceID,'01') DeviceID "
					+ " , nvl(DateType,'01') DateType " 
					+" from mNewsName " 
					+ " where NewsID = :NewsID " ;
				m_sqlDR = m_sqlCmd.ExecuteReader() ;

				if( m_sqlDR.Read() )
				{
					m_strNewsName = ((string)m_sqlDR["NewsName"]).Trim() ;
					m_strDeviceID = ((string)m_sqlDR["DeviceID"]).Trim() ;
					m_strDateType = ((string)m_sqlDR["DateType"]).Trim() ;
				}
				else
				{
					// Ç»ÇØÇÍÇŒç÷ÇÈ
					m_strNewsName = "";
					// With no record yet, the page shows defaults and creates the row. The insert
					// uses the literal key '01' and sets only NewsID.
					m_strDeviceID = "01" ;
					m_strDateType = "01";
					m_sqlCmd.Parameters.Clear() ;
					m_sqlCmd.CommandText = "insert into mNewsName (NewsID) values ('01')" ;
					m_sqlCmd.ExecuteNonQuery() ;
				}
				m_sqlDR.Close() ;

				m_sqlCmd.Parameters.Clear() ;
				AddParam( "NewsID", m_strNewsID ) ;
				m_sqlCmd.CommandText = "select DeviceID,nvl(DeviceName,' ') DeviceName " 
					+ " from mDevice " 
					+ " where NewsID=:NewsID "
					+ " order by DeviceID " ;
				m_sqlDR = m_sqlCmd.ExecuteReader() ;

				// Reads at most two devices; any further rows are ignored.
				for( int i=0 ; i<2 ; i++ )
				{
					if( m_sqlDR.Read() )
					{
						m_strDeviceInfo[i, 0] = ((string)m_sqlDR["DeviceID"]).Trim() ;
						m_strDeviceInfo[i, 1] = ((string)m_sqlDR["DeviceName"]).Trim() ;
					}
					else
					{
						// Pads a missing slot with its position as a two-digit ID. For example,
						// with one device '01', slot 1 becomes '02' with an empty name.
						m_strDeviceInfo[i, 0] = (i+1).ToString("00") ;
						m_strDeviceInfo[i, 1] = "" ;
					}
				}
				m_sqlDR.Close() ;
			}
			else
			{
				// çXêVÇ∑ÇÈ
				m_strNewsID = Request["NID"] ;
				m_strNewsName = Request["NewsName"] ;
				m_strDeviceID = Request["DeviceID"] ;
				m_strDateType = Request["DateType"] ;

				// The update targets the NewsID posted as NID; a missing NID binds NULL and
				// matches no row.
				m_sqlCmd.Parameters.Clear() ;
				AddParam( "NewsName", m_strNewsName ) ;
				AddParam( "DeviceID", m_strDeviceID ) ;
				AddParam( "DateType", m_strDateType ) ;
				AddParam( "NewsID", m_strNewsID ) ;
				m_sqlCmd.CommandText = "update mNewsName " 
					+ " set NewsName=:NewsName " 
					+ ",  DeviceID=:DeviceID "
					+ ",  DateType=:DateType "
					+ " where NewsID =:NewsID " ;

				m_sqlCmd.ExecuteNonQuery() ;

				// ÉçÉbÉNÇâèú
				string cmdstr="update mNewsName " 
					+" set LockUser='',LockTime='',LockAddr='' " 
					+" where NewsID=:NewsID " ;
				m_sqlCmd.Parameters.Clear() ;
				AddParam( "NewsID", m_strNewsID ) ;
				m_sqlCmd.CommandText = cmdstr ;
				m_sqlCmd.ExecuteNonQuery() ;

				Response.Write(" <script language='jscript'>window.opener.goBack();window.close();</script>") ;
				Response.End() ;
			}
		}

		private void AddParam( string p_strName, string p_strValue )
		{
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
