/*
 * Lists the patterns of one news ID and media ID. Page_Load looks up the news and media display
 * names, then opens a reader over mPatternName that gives each pattern its view order, day of week
 * and a page count. The reader is left in public m_sqlDR. It stays usable only while the
 * connection is open, so it must be read before Page_Unload closes the connection.
 */
namespace PELMERIO.ASPX.Master.mPattern
{
	using System;
	using System.Data.OracleClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class mPattern : System.Web.UI.Page
	{
		private OracleConnection m_sqlConn;   
		private OracleCommand  m_sqlCmd;
		public OracleDataReader  m_sqlDR; 

		public string m_strNewsID;
		public string m_strNewsName;
		/// <summary>
		/// Taken from MID with no default. When MID is absent it binds as NULL, and "MediaID =
		/// NULL" matches no row, so the media name is null and the pattern list is empty.
		/// </summary>
		public string m_strMediaID;
		public string m_strMediaName;

		//************************************************************
		//***	画面ロード	*******************************************
		//************************************************************
		private void Page_Load(System.Object sender, System.EventArgs e)
		{

			m_sqlConn = new OracleConnection( Constants.IDS_CONNECTION );

			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;

			m_sqlConn.Open();

	        m_strNewsID = Request["NID"] ;
   	        if( m_strNewsID == null || m_strNewsID.Trim() == "" ) m_strNewsID = Constants.IDS_NEWSID ;

	        m_strMediaID = Request["MID"] ;

			m_sqlCmd.CommandText = "select nvl(NewsName,' ') from mNewsName where NewsID=:pNewsID " ;
			m_sqlCmd.Parameters.Clear () ;
			AddParam( "pNewsID", m_strNewsID ) ;
			// Not trimmed: a NULL NewsName arrives as one space, and a missing news row gives
			// null.
			m_strNewsName = (string)m_sqlCmd.ExecuteScalar() ;

			m_sqlCmd.CommandText = "select nvl(MediaName,' ') from mMedia where NewsID=:pNewsID and MediaID=:pMediaID " ;
			m_sqlCmd.Parameters.Clear () ;
			AddParam( "pNewsID", m_strNewsID ) ;
			AddParam( "pMediaID", m_strMediaID ) ;
			m_strMediaName = (string)m_sqlCmd.ExecuteScalar() ;

			// Each mPatternName row is outer-joined to its mPattern pages and to the subset with
			// ProcessID 'A'. count(t3.PageID) therefore counts only the 'A' pages. Example: pages
			// 1 (A) and 2 (B) give PageCount 1, and a pattern with no pages still appears with
			// PageCount 0. A NULL ViewOrder reads as 0 and a NULL DayOfWeek as 99.
			m_sqlCmd.CommandText = " select nvl(ViewOrder,0) ViewOrder,rtrim(t1.PatternName) PatternName, " +
					" nvl(DayOfWeek,99) DayOfWeek,count(t3.PageID) PageCount from mPatternName t1 ," +
					"mPattern t2 , " +
					" (select * from mPattern where ProcessID = 'A' " +
 					") t3 where t1.NewsID=:pNewsID "+
   					"  and t1.MediaID=:pMediaID "+
   					"  and t1.NewsID=t2.NewsID(+) "+
   					"  and t1.MediaID=t2.MediaID(+) "+
   					"  and t1.PatternName=t2.PatternName(+) "+
   					"  and t2.NewsID=t3.NewsID(+) "+
   					"  and t2.MediaID=t3.MediaID(+) "+
   					"  and t2.PatternName=t3.PatternName(+) "+
   					"  and t2.PageID=t3.PageID(+) "+
   					"  and t2.ProcessID=t3.ProcessID(+) group by ViewOrder,t1.PatternName,DayOfWeek order by ViewOrder,t1.PatternName ";
			m_sqlCmd.Parameters.Clear () ;
			AddParam( "pNewsID", m_strNewsID ) ;
			AddParam( "pMediaID", m_strMediaID ) ;
   					
			// Left open for the page to iterate; closing the connection in Page_Unload ends it.
			m_sqlDR = m_sqlCmd.ExecuteReader();			
		}

		//************************************************************
		//***	画面アンロード	***	*******************************************
		//************************************************************
		private void Page_Unload(object sender, System.EventArgs e)
		{
			m_sqlConn.Close() ;  // クローズ
		}

		//************************************************************
		//***	パラメータ追加	*******************************************
		//************************************************************
		private void AddParam( string name, string value )
		{
			// Binds as OracleType.Char; null becomes DBNull.Value, so NULL is compared in SQL.
			OracleParameter l_param = new OracleParameter( name, OracleType.Char ) ;
			l_param.Value = ( value == null ) ? (object)DBNull.Value : value ;
			m_sqlCmd.Parameters.Add( l_param ) ;
		}

		#region Web Form Designer generated code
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
			this.Load += new System.EventHandler(Page_Load);
			this.Unload += new System.EventHandler(Page_Unload);
		}
		#endregion
	}
}
