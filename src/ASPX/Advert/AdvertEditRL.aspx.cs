/*
 * Serves the advert editing pane for one newspaper page. Page_Load opens an Oracle connection,
 * reads the page keys from the request, and loads the page's genre name, media external ID and
 * style ID. The public LoadData, LoadLocation and LoadColor methods supply the lists the pane
 * shows. LoadData runs on the page's shared command and returns an open reader, so it must be
 * called after Page_Load and read before Page_Unload closes the connection. LoadLocation and
 * LoadColor fill DataTables through adapters that use a connection of their own.
 */
using System;
using System.Data ;
using System.Data.OleDb ;
using System.Data.OracleClient ;

namespace PELMERIO.ASPX.Advert
{
	// 概　要　：　記事のギャラリー編集画面
	public class AdvertEditRL : System.Web.UI.Page
	{
		/// <summary>
		/// Opened in Page_Load and closed in Page_Unload; a reader returned by LoadData can be read
		/// only in between.
		/// </summary>
		private OracleConnection		m_sqlConn ;
		private OracleCommand			m_sqlCmd ;
		private OracleDataReader		m_sqlDR ;

		public  string					m_strNewsID ;			// 誌名
		public  string					m_strMediaID ;			// 媒体
		public  string					m_strRegionID ;			// 地域
		public  string					m_strNewsDate ;			// 日付
		public  string					m_strSectionID ;		// セクションＩＤ
		public  string					m_strEditionID ;		// 版ＩＤ
		public  string					m_strPageID ;			// ページＩＤ
		public  string					m_strExMediaID ;		// 媒体外部ＩＤ
		/// <summary>
		/// Month and day of NDT as four zero-padded digits, set at the end of Page_Load.
		/// </summary>
		public  string					m_strMMDD ;				// 月日
		public  string					m_strGenreName ;		// 紙種名
		/// <summary>
		/// Trimmed style ID of the page; LoadLocation compares it with the three spread style
		/// codes.
		/// </summary>
		public  string					m_strStyleID ;			// 面ＩＤ

		private void Page_Load(object sender, System.EventArgs e)
		{
			/**********************************************************************************
			 * データベース接続用オブジェクトのインスタンス化
			 **********************************************************************************/
			m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION) ;
			m_sqlCmd = new OracleCommand() ;
			m_sqlCmd.Connection = m_sqlConn ; 
			m_sqlConn.Open() ;

			/**********************************************************************************
			 * 引渡しデータ処理
			 **********************************************************************************/
			m_strNewsID		= Request["NID"];
			m_strMediaID	= Request["MID"];
			m_strRegionID	= Request["RID"];
			m_strNewsDate	= Request["NDT"];
			m_strSectionID	= Request["SID"] ;
			m_strEditionID	= Request["EID"] ;
			m_strPageID		= Request["PID"] ;

			// Must follow the request reads above, since SetPageParameters binds these fields.
			LoadInitialData() ;

			// An NDT that cannot be parsed throws FormatException here, after the page lookup has
			// already run.
			m_strMMDD = Convert.ToDateTime(m_strNewsDate).ToString("MMdd") ;
		}

		/// <summary>
		/// Binds each value as OracleType.Char with null mapped to DBNull.Value, so a missing key
		/// matches no rows.
		/// </summary>
		private static void AddParameter(OracleParameterCollection parameters, string strName, string strValue)
		{
			OracleParameter param = new OracleParameter(strName, OracleType.Char) ;
			param.Value = ( strValue == null ) ? (object)DBNull.Value : strValue ;
			parameters.Add(param) ;
		}

		/// <summary>
		/// Clears the shared command's parameters and binds all seven page keys, so any query that
		/// follows can use any of them; LoadInitialData and LoadData each call it so they start
		/// from the same clean list.
		/// </summary>
		private void SetPageParameters()
		{
			m_sqlCmd.Parameters.Clear() ;
			AddParameter(m_sqlCmd.Parameters, "NID", m_strNewsID) ;
			AddParameter(m_sqlCmd.Parameters, "MID", m_strMediaID) ;
			AddParameter(m_sqlCmd.Parameters, "RID", m_strRegionID) ;
			AddParameter(m_sqlCmd.Parameters, "NDT", m_strNewsDate) ;
			AddParameter(m_sqlCmd.Parameters, "SID", m_strSectionID) ;
			AddParameter(m_sqlCmd.Parameters, "EID", m_strEditionID) ;
			AddParameter(m_sqlCmd.Parameters, "PID", m_strPageID) ;
		}
		
		private void LoadInitialData()
		{
			string strSQL ;

			// NDT is compared with to_char(NewsDate,'yyyy/mm/dd'), so the request must pass the
			// date in exactly that zero-padded text form or no row matches. The inner join returns
			// the page only if its media has an mMedia row, while the left join keeps pages that
			// have no genre row.
			strSQL = "select nvl(GenreName,' ') GenreName, " 
				+ " nvl(ExternalID,' ') ExternalID, " 
				+ " nvl(StyleID,' ') StyleID " 
				+ " from tPages " 
				+ " inner join mMedia " 
				+ " on tPages.NewsID = mMedia.NewsID " 
				+ " and tPages.MediaID = mMedia.MediaID " 
				+ " left join mGenre " 
				+ " on tPages.NewsID = mGenre.NewsID " 
				+ " and tPages.MediaID = mGenre.MediaID " 
				+ " and tPages.GenreID = mGenre.GenreID " 
				+ " where tPages.NewsID = :NID" 
				+ "  and tPages.MediaID = :MID" 
				+ "  and tPages.RegionID = :RID" 
				+ "  and to_char(tPages.NewsDate,'yyyy/mm/dd') = :NDT" 
				+ "  and tPages.SectionID = :SID" 
				+ "  and tPages.EditionID = :EID" 
				+ "  and tPages.PageID = :PID " ;

			SetPageParameters() ;
			m_sqlCmd.CommandText = strSQL ;
			m_sqlDR = m_sqlCmd.ExecuteReader();
			// With no matching row the three fields stay null; otherwise nvl supplies a single
			// space for each missing value and Trim turns it into an empty string.
			if ( m_sqlDR.Read() )
			{
				m_strGenreName	= ((string)m_sqlDR["GenreName"]).Trim();
				m_strExMediaID	= ((string)m_sqlDR["ExternalID"]).Trim();
				m_strStyleID	= ((string)m_sqlDR["StyleID"]).Trim();
			}
			m_sqlDR.Close();
		}
	
		public OracleDataReader LoadData()
		{
			
			/**********************************************************************************
			 * 広告情報の件数を取得する
			 **********************************************************************************/
			string			strSQLbase ;
			string			strSQL ;

			// Shared FROM and WHERE clauses for both the count and the advert query, limited to
			// the inner advert type on this page.
			strSQLbase = " from tAdvert t1 " 
				+ " left join mColor t2 " 
				+ " on t1.NewsID = t2.NewsID " 
				+ " and t1.ColorID = t2.ColorID " 
				+ " where t1.NewsID=:NID" 
				+ "  and t1.MediaID=:MID" 
				+ "  and t1.RegionID=:RID" 
				+ "  and to_char(t1.NewsDate,'yyyy/mm/dd')=:NDT" 
				+ "  and t1.SectionID=:SID" 
				+ "  and t1.EditionID=:EID" 
				+ "  and t1.PageID=:PID" 
				+ "  and t1.AdvertType='" + Constants.IDS_ADVERTTYPE_INNER +  "' " ;
				
			strSQL = " select count(t1.LocateID) RecordCount " + strSQLbase ;
			
			SetPageParameters() ;
			m_sqlCmd.CommandText = strSQL ;
			// count(t1.LocateID) counts only rows with a non-null LocateID.
			int nRecCount = Convert.ToInt32(m_sqlCmd.ExecuteScalar()) ;

			// If the page already has inner adverts, their saved rows are returned; otherwise the
			// rows come from mAdvertPattern with a blank FileName, matched on newspaper, colour,
			// media and the page's genre. In both queries each Plane column turns '1' into the
			// text 'true' and anything else, including null, into 'false'.
			if ( nRecCount > 0 )
				strSQL = "select nvl(t1.LocateID,' ')  LocateID," 
					+ "nvl(t1.ColorID,' ')  ColorID, " 
					+ "nvl(t1.FileName,' ')  FileName," 
					+ "nvl(t2.FileExtension,' ')  FileExtension, " 
					+ "decode(nvl(t2.PlaneC,'0'),'1','true','false') PlaneC," 
					+ "decode(nvl(t2.PlaneM,'0'),'1','true','false') PlaneM," 
					+ "decode(nvl(t2.PlaneY,'0'),'1','true','false') PlaneY," 
					+ "decode(nvl(t2.PlaneK,'0'),'1','true','false') PlaneK " 
					+ strSQLbase ;
			else
				strSQL = "select nvl(t1.LocateID,' ')  LocateID,nvl(t1.ColorID,' ')  ColorID, " 
					+ " ' ' FileName,nvl(t4.FileExtension,' ')  FileExtension, " 
					+ "decode(nvl(t4.PlaneC,'0'),'1','true','false') PlaneC,"
					+ "decode(nvl(t4.PlaneM,'0'),'1','true','false') PlaneM,"
					+ "decode(nvl(t4.PlaneY,'0'),'1','true','false') PlaneY,"
					+ "decode(nvl(t4.PlaneK,'0'),'1','true','false') PlaneK "
					+ " from mAdvertPattern t1," 
					+ "  (" 
					+ "  select"
					+ "  t2.NewsID,"
					+ "  t2.ColorID,"
					+ "  t2.PlaneC,"
					+ "  t2.PlaneM,"
					+ "  t2.PlaneY,"
					+ "  t2.PlaneK,"
					+ "  t2.FileExtension,"
					+ "  t3.GenreID,"
					+ "  t3.MediaID"
					+ "  from"
					+ "  mColor t2,"
					+ "  tPages t3"
					+ "  where"
					+ "  to_char(t3.NewsDate,'yyyy/mm/dd') = :NDT"
					+ "  and t3.SectionID = :SID"
					+ "  and t3.EditionID = :EID"
					+ "  and t3.RegionID = :RID"
					+ "  and t3.PageID = :PID"
					+ "  and t2.NewsID = t3.NewsID(+)"
					+ "  ) t4" 
					+ "  where t1.NewsID=:NID" 
					+ "  and t1.MediaID=:MID"
					+ "  and t1.AdvertType='" + Constants.IDS_ADVERTTYPE_INNER +  "' " 
					+ "\tand t4.NewsID = t1.NewsID(+) "
					+ "\tand t4.ColorID = t1.ColorID(+) "
					+ "\tand t4.MediaID = t1.MediaID(+) "
					+ "\tand t4.GenreID = t1.GenreID(+) ";

			// The reader is returned open on the shared connection, so it stays readable only
			// until the caller closes it or Page_Unload closes m_sqlConn.
			m_sqlCmd.CommandText = strSQL ;
			m_sqlDR = m_sqlCmd.ExecuteReader();
			return m_sqlDR ;
		}

		public DataTable LoadLocation()
		{
			string				strSQL ;

			strSQL = "select LocateID,LocateName,nvl(ExternalID,' ') ExternalID " 
				+ " from mAdvertLocation " 
				+ " where NewsID = :NID" 
				+ "  and MediaID = :MID" 
				+ "  and AdvertType = '" + Constants.IDS_ADVERTTYPE_INNER + "' " ;

			// Spread pages (any of the three spread style codes) accept locations with PageStyle
			// '02', and other pages accept '01'; both accept a null or '00' PageStyle.
			// m_strStyleID is set by LoadInitialData, so this method must run after Page_Load.
			if ( m_strStyleID == Constants.IDN_STYLECODE_SPREAD_A || m_strStyleID == Constants.IDN_STYLECODE_SPREAD_B || m_strStyleID == Constants.IDN_STYLECODE_SPREAD_C )
				strSQL += " and ( PageStyle is null or PageStyle = '00' or PageStyle = '02' ) " ;
			else
				strSQL += " and ( PageStyle is null or PageStyle = '00' or PageStyle = '01' ) " ;
			
			strSQL =  strSQL + " order by LocateName " ;

			// Builds its own connection from the connection string; Fill opens and closes it, so
			// this method does not depend on m_sqlConn being open.
			OracleDataAdapter	odaData = new OracleDataAdapter(strSQL, Constants.IDS_CONNECTION) ;
			AddParameter(odaData.SelectCommand.Parameters, "NID", m_strNewsID) ;
			AddParameter(odaData.SelectCommand.Parameters, "MID", m_strMediaID) ;
			DataTable			odsTable = new DataTable();
			odaData.Fill(odsTable);
			return odsTable;
		}

		public DataTable LoadColor()
		{
			string				strSQL ;
			// Plane is a four-letter mask with a dash for each process plane that is not set: for
			// example, C, Y and K set with M unset gives 'C-YK'.
			strSQL = "select ColorID,ColorName,nvl(FileExtension,' ') FileExtension,  "  
				+ " decode(nvl(PlaneC,'0'),'1','C','-') || decode(nvl(PlaneM,'0'),'1','M','-') "
				+ "|| decode(nvl(PlaneY,'0'),'1','Y','-') || decode(nvl(PlaneK,'0'),'1','K','-') Plane "
				+ " from mColor " 
				+ " where NewsID = :NID  " ;
			
			OracleDataAdapter	odaData = new OracleDataAdapter(strSQL, Constants.IDS_CONNECTION) ;
			AddParameter(odaData.SelectCommand.Parameters, "NID", m_strNewsID) ;
			DataTable			odsTable = new DataTable();
			odaData.Fill(odsTable);
			return odsTable;
		}
		#region Web フォーム デザイナで生成されたコード 
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: この呼び出しは、ASP.NET Web フォーム デザイナで必要です。
            InitializeComponent() ;
			base.OnInit(e) ;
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

		private void Page_Unload(object sender, System.EventArgs e)
		{
			m_sqlConn.Close() ;
		}

	}
}
