/*
 * Edits one page pattern, keyed by news, media and pattern name, as a list of comma-separated page
 * rows kept in m_arNewsData. Each request builds that list from the PageInfo text posted back
 * and/or from the database through LoadData, then applies the ACT command: InsertPage and
 * DeletePage change the list in memory and renumber the pages, ENT writes the whole list back
 * through Update_mPattern, and DEL removes the pattern. Every row holds PageID, StyleID, ColorID
 * and AdvertHeight, then four fields per process: ProcessID, ReferProcessID, GenreID and
 * GenreName. LoadInitialData must run first, because m_nProcessCount decides how many process
 * groups a row gets.
 */
namespace PELMERIO.ASPX.Master.mPattern
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OracleClient;
	using System.Collections;

	/// <summary>
	/// mPatternEdit の概要の説明です。
	/// </summary>
	public class mPatternEdit : System.Web.UI.Page
	{
		/// <summary>
		/// One connection per request, opened in Page_Load and closed in Page_Unload; m_sqlCmd and
		/// m_sqlDR are reused by every query on it, so each query clears Parameters before binding
		/// its own.
		/// </summary>
		private System.Data.OracleClient.OracleConnection	m_sqlConn;
		private System.Data.OracleClient.OracleCommand		m_sqlCmd;
		private System.Data.OracleClient.OracleDataReader	m_sqlDR;
			
		/// <summary>
		/// Number of processes per page, read from mMedia; it sets how many four-field process
		/// groups each row holds. Update_mPattern replaces it with the posted ProcessCount.
		/// </summary>
		public int m_nProcessCount		= 0;
		public int m_nStageCount		= 0;
		public string m_strNewsID;
		public string m_strMediaID;
		public string m_strPatternName;
		public int m_nViewOrder;
		/// <summary>
		/// True when LoadData finds no mPatternName row for this pattern; in the other cases it
		/// comes from the posted AddNew value.
		/// </summary>
		public bool m_bAddNew;
		public string m_strNewsName;
		public string m_strMediaName;
		/// <summary>
		/// Set to "変更" by PATTERNLOAD, INSERT, APPEND and DELETE; left empty for the other modes.
		/// </summary>
		public string m_strAddNew		= "";
		public System.Data.DataTable	m_dtStyle;
		public System.Data.DataTable	m_dtColor;

		/// <summary>
		/// Page rows in page order; after an insert or delete renumbering, index i holds the row
		/// whose PageID is i+1.
		/// </summary>
		public System.Collections.ArrayList m_arNewsData = new ArrayList();



//************************************************************************
//** 概  要 : Pageロードイベント処理
//**
//**
//**
//************************************************************************
		private void Page_Load(object sender, System.EventArgs e)
		{
			// SQL文を実行するクライアントを生成
			this.m_sqlConn  = new System.Data.OracleClient.OracleConnection(Constants.IDS_CONNECTION);
			this.m_sqlCmd	= new System.Data.OracleClient.OracleCommand();
			this.m_sqlCmd.Connection = this.m_sqlConn;

			m_sqlConn.Open();
			// Trim throws if NID, MID or PatternName is missing from the request, so every call to
			// this page must carry all three.
			this.m_strNewsID		= Request["NID"].Trim();
			this.m_strMediaID		= Request["MID"].Trim();
			this.m_strPatternName	= Request["PatternName"].Trim();

			// Runs before the ACT branches because it sets m_nProcessCount, which LoadData and
			// InsertPage use to size each row.
			LoadInitialData();

			string strMode			= Request["ACT"];
			string strPageInfo		= Request["PageInfo"];

			string[]	arRow;
			// Rows arrive separated by the full-width slash '／'. The Length - 1 bound drops the
			// text after the last separator, and each row loses its first character. For
			// "x01,..／x02,..／", Split gives three parts and two rows are kept.
			if ( strPageInfo != null && strPageInfo != "")
			{
				arRow = strPageInfo.Split('／');
				for ( int i = 0; i < arRow.Length - 1; i++ )
				{
					strPageInfo = arRow[i].Substring(1);
					this.m_arNewsData.Add( strPageInfo );
				}
			}

			// The posted values are taken first; LoadData overwrites both from the database when
			// it runs.
			this.m_nViewOrder = Convert.ToInt32(Request["ViewOrder"]);
			this.m_bAddNew = Convert.ToBoolean( Request["AddNew"] );

			int		nPageID		= 0;
			string	strGenreID,strGenreName;

			// With no ACT, the stored rows are appended after any rows parsed from PageInfo.
			if ( strMode == null || strMode.Trim() == "")
			{
				LoadData();
			}
			else if ( strMode == Constants.IDN_PAGE_PATTERNLOAD)
			{
				// The posted rows are discarded and reloaded under the current PatternName. Only
				// afterwards do the name, view order and add-new flag revert to the posted values.
				this.m_arNewsData.Clear();

				LoadData();
				m_strPatternName		= Request["OldPatternName"].Trim();

				this.m_strPatternName		= Request["OldPatternName"].Trim();
				this.m_nViewOrder			= Convert.ToInt32(Request["ViewOrder"]);
				this.m_bAddNew				= Convert.ToBoolean( Request["AddNew"] );
				this.m_strAddNew			= "変更";
			}
			else if ( strMode == Constants.IDN_PAGE_INSERT)
			{
				string	strPageID		= Request["PageID"];
				strGenreID					= Request["GenreID"];
				strGenreName				= Request["GenreName"];

				// INSERT places the new page at PageID and pushes the page already there down one.
				// For example, PageID 2 inserts at index 1, so the new page becomes 02.
				nPageID	= Convert.ToInt32(strPageID);
				InsertPage( nPageID, strGenreID, strGenreName );

				this.m_strAddNew			= "変更";
			}
			else if ( strMode == Constants.IDN_PAGE_APPEND)
			{
				string	strPageID		= Request["PageID"];
				strGenreID					= Request["GenreID"];
				strGenreName				= Request["GenreName"];

				// APPEND adds 1 so the new page lands after PageID. For example, PageID 2 gives 3,
				// list index 2, and the new page becomes 03.
				nPageID	= Convert.ToInt32(strPageID) + 1;
				InsertPage( nPageID, strGenreID, strGenreName );

				this.m_strAddNew			= "変更";
			}
			else if ( strMode == Constants.IDN_PAGE_DELETE)
			{
				string	strPageID		= Request["PageID"];
				DeletePage( strPageID );
				this.m_strAddNew			= "変更";
			}
			else if ( strMode == "ENT" )
			{
				// ENT saves the current list and ends the response.
				Update_mPattern();
			}
			else if ( strMode == "DEL" )
			{
				// DEL removes the pattern stored under OldPatternName from mPattern and
				// mPatternName, then clears the news lock. No transaction is begun here, so each
				// statement takes effect on its own.
				string strSQL;
				strSQL = "delete from mPattern "
					+" where NewsID=:NewsID "
					+" and MediaID=:MediaID "
					+" and PatternName=:PatternName ";
				this.m_sqlCmd.CommandText = strSQL;
				this.m_sqlCmd.Parameters.Clear();
				AddParameter( this.m_sqlCmd, "NewsID", this.m_strNewsID );
				AddParameter( this.m_sqlCmd, "MediaID", this.m_strMediaID );
				AddParameter( this.m_sqlCmd, "PatternName", Request["OldPatternName"] );
				this.m_sqlCmd.ExecuteNonQuery();

				strSQL = " delete from mPatternName " 
					+" where NewsID=:NewsID "
					+" and MediaID=:MediaID "
					+" and PatternName=:PatternName ";
				this.m_sqlCmd.CommandText = strSQL;
				this.m_sqlCmd.Parameters.Clear();
				AddParameter( this.m_sqlCmd, "NewsID", this.m_strNewsID );
				AddParameter( this.m_sqlCmd, "MediaID", this.m_strMediaID );
				AddParameter( this.m_sqlCmd, "PatternName", Request["OldPatternName"] );
				this.m_sqlCmd.ExecuteNonQuery();

				// Clearing the lock columns applies to the whole NewsID row, not only to this
				// media.
				strSQL = "update mNewsName "
					+" set LockUser='',LockTime='',LockAddr='' "
					+" where NewsID=:NewsID ";

				this.m_sqlCmd.CommandText = strSQL;
				this.m_sqlCmd.Parameters.Clear();
				AddParameter( this.m_sqlCmd, "NewsID", this.m_strNewsID );
				this.m_sqlCmd.ExecuteNonQuery();

				// Calls goBack on the opener window and closes this one; Response.End stops the
				// page so nothing more is rendered.
				Response.Write(" <script language='jscript'>window.opener.goBack();");
				Response.Write("window.close();</script>");
				Response.End();

			}

		}


//************************************************************************
//** 概  要 : 初期データをロード
//**
//**	3>ﾒﾃﾞｨｱと媒体と締日
//************************************************************************
		private void LoadInitialData()
		{

			m_sqlCmd.CommandText = 
				"select nvl(NewsName,' ') NewsName "
				+" from mNewsName where NewsID=:NewsID ";
			this.m_sqlCmd.Parameters.Clear();
			AddParameter( this.m_sqlCmd, "NewsID", this.m_strNewsID );

			// ExecuteScalar returns null when NewsID has no row, so the cast and Trim require the
			// news row to exist; nvl only covers a null NewsName.
			this.m_strNewsName = ((string)this.m_sqlCmd.ExecuteScalar()).Trim();

			string strSQL = 
				"select nvl(MediaName,' ') MediaName, "
				+"nvl(ProcessCount,0) ProcessCount, nvl(StageCount,0) StageCount "
				+" from mMedia "
				+" where NewsID=:NewsID "
				+"   and MediaID=:MediaID ";

			this.m_sqlCmd.CommandText = strSQL;
			this.m_sqlCmd.Parameters.Clear();
			AddParameter( this.m_sqlCmd, "NewsID", this.m_strNewsID );
			AddParameter( this.m_sqlCmd, "MediaID", this.m_strMediaID );
			this.m_sqlDR = this.m_sqlCmd.ExecuteReader();
			// When the media row is missing, the name stays null and both counts keep 0, which
			// leaves each row with only the first process group.
			if ( this.m_sqlDR.Read())
			{
				this.m_strMediaName = ((string)this.m_sqlDR["MediaName"]).Trim();
				this.m_nProcessCount = Convert.ToInt16( this.m_sqlDR["ProcessCount"] );
				this.m_nStageCount = Convert.ToInt16( this.m_sqlDR["StageCount"] );
			}
			this.m_sqlDR.Close();

			// Styles and colors are filled through their own adapters, independent of m_sqlCmd.
			LoadStyle();
			LoadColor();
		}


		//************************************************************************
		//** 概  要 : スタイルデータロード
		//************************************************************************
		private void LoadStyle()
		{
			string	strSQL;

			strSQL = "select StyleID, nvl(StyleName, ' ') StyleName "
				+" from mStyle "
				+" where NewsID=:NewsID "
				+"  and MediaID=:MediaID "
				+" order by StyleID";


			// Fill opens and closes the adapter's own connection from the connection string, so
			// m_sqlConn is not touched.
			System.Data.OracleClient.OracleDataAdapter da 
				= new OracleDataAdapter(strSQL,Constants.IDS_CONNECTION);
			AddParameter( da.SelectCommand, "NewsID", this.m_strNewsID );
			AddParameter( da.SelectCommand, "MediaID", this.m_strMediaID );

			this.m_dtStyle = new System.Data.DataTable();

			da.Fill(this.m_dtStyle);

		}


		//************************************************************************
		//** 概  要 : カラーデータロード
		//************************************************************************
		private void LoadColor()
		{
			string	strSQL;

			strSQL = "select ColorID, nvl(ColorName, ' ') ColorName "
				+" from mColor "
				+" where NewsID=:NewsID "
				+" order by ColorID";

			// Colors are filtered by NewsID only, while styles also filter by MediaID.
			System.Data.OracleClient.OracleDataAdapter da 
				= new OracleDataAdapter(strSQL,Constants.IDS_CONNECTION);
			AddParameter( da.SelectCommand, "NewsID", this.m_strNewsID );

			this.m_dtColor = new System.Data.DataTable();
			da.Fill(this.m_dtColor );

		}

//************************************************************************
//** 概  要 : データロード
//**		1>ページ明細
//************************************************************************
		private void LoadData()
		{

			//履歴からもってきた行数を見る
			string	strSQL;
			// Counts the distinct ProcessIDs stored for this pattern. The loop below expects the
			// main query to return exactly this many rows per page, in ProcessID order.
			strSQL = 
				" select count(X.ProcessID) ProcessCount "
				+" from (select distinct NewsID,MediaID,PatternName, ProcessID "
				+" from mPattern "
				+" where NewsID = :NewsID "
				+"   and MediaID = :MediaID "
				+"   and PatternName = :PatternName ) X ";
			this.m_sqlCmd.CommandText = strSQL;
			this.m_sqlCmd.Parameters.Clear();
			AddParameter( this.m_sqlCmd, "NewsID", this.m_strNewsID );
			AddParameter( this.m_sqlCmd, "MediaID", this.m_strMediaID );
			AddParameter( this.m_sqlCmd, "PatternName", this.m_strPatternName );
			int		nInQDataCount		= Convert.ToInt32(this.m_sqlCmd.ExecuteScalar());

			// For each stored page/process row t5, the genre comes from a t1 row on the same page
			// that is either that process or the process it refers to. The GenreID filter drops t1
			// rows with '000' that carry a ReferProcessID, so a referring process reports the
			// genre of the process it refers to. mGenre is outer-joined, so a missing genre name
			// shows as '(未定)'.
			strSQL = 
				"select distinct nvl(t1.PageID,'00') PageID, "
				+"nvl(t1.StyleID,'00') StyleID,"
				+"nvl(t1.ColorID,'00') ColorID, "
				+"nvl(t1.AdvertHeight,0) AdvertHeight, "
				+"rtrim(nvl(t5.ProcessID,' ')) ProcessID, "
				+"rtrim(nvl(t5.ReferProcessID,' ')) ReferProcessID, "
				+"nvl(t1.GenreID,'000') GenreID,"
				+"nvl(rtrim(t2.GenreName),'(未定)') GenreName "
				+"from mPattern t1, mGenre t2, mPattern t5 "
				+"where t1.NewsID = t2.NewsID(+) "
				+"  and t1.MediaID = t2.MediaID(+) "
				+"  and t1.GenreID = t2.GenreID(+) "

				+"  and t1.NewsID = t5.NewsID "
				+"  and t1.MediaID = t5.MediaID "
				+"  and t1.PatternName = t5.PatternName "
				+"  and t1.PageID = t5.PageID " 
				+"  and ( (t1.GenreID <> '000' and t1.GenreID Is Not Null) "
				+" or " 
				+"       (t1.GenreID = '000' and t1.ReferProcessID Is null ) ) "
				+" and (t1.ProcessID = t5.ReferProcessID or t1.ProcessID = t5.ProcessID) "
				+"  and t1.NewsID = :NewsID "
				+"  and t1.MediaID = :MediaID "
				+"  and t1.PatternName = :PatternName " 
				+"  order by PageID,ProcessID ";

			this.m_sqlCmd.CommandText = strSQL;
			this.m_sqlCmd.Parameters.Clear();
			AddParameter( this.m_sqlCmd, "NewsID", this.m_strNewsID );
			AddParameter( this.m_sqlCmd, "MediaID", this.m_strMediaID );
			AddParameter( this.m_sqlCmd, "PatternName", this.m_strPatternName );
			this.m_sqlDR = this.m_sqlCmd.ExecuteReader();

			string strNewsData;
			int nCh, nCh2;
			int i;
			nCh=1;nCh2 = 0;
			while (this.m_sqlDR.Read())
			{
				// Columns 0 to 7 are PageID, StyleID, ColorID, AdvertHeight, ProcessID,
				// ReferProcessID, GenreID and GenreName; the first row of a page supplies all
				// eight.
				strNewsData = (string)this.m_sqlDR[0];
				for ( nCh2 = 1 ; nCh2 < 8 ; nCh2++ ) strNewsData += ","+this.m_sqlDR[nCh2];

				//DBで読んだのが、全体数より少ない場合はここに入る
				for ( ; nCh < this.m_nProcessCount ; nCh++ )
				{
					// Each later process takes columns 4 to 7 from the next reader row while
					// stored processes remain, and a placeholder group once they run out. Example
					// with m_nProcessCount 3 and two stored processes: nCh 1 reads a row and nCh 2
					// appends the placeholder, giving 4 + 3×4 = 16 fields.
					if ( nCh < nInQDataCount)
					{
						this.m_sqlDR.Read();
						for ( nCh2 = 4 ; nCh2 < 8 ; nCh2++ ) strNewsData += ","+this.m_sqlDR[nCh2];
					}
					else
					{
						// Placeholder group: the process ID from Constants.PROCESSID, an empty
						// ReferProcessID, GenreID "000" and the name "未定".
						strNewsData += "," + Constants.PROCESSID[nCh] + ",";
						strNewsData += ",";
						strNewsData += "000,";
						strNewsData += "未定";
					}
				}
				// 履歴数のほうが多い場合は読み飛ばす。
				for ( i = nCh ; i < nInQDataCount ; i++) this.m_sqlDR.Read();
				// nCh ends at m_nProcessCount, or stays 1 when that is 0 or 1. The skip loop just
				// above consumed any stored processes beyond it: 4 stored and 3 configured reads
				// one extra row.
				nCh = 1;

				m_arNewsData.Add( strNewsData );

			}
			this.m_sqlDR.Close();

			this.m_sqlCmd.CommandText = 
				"select nvl(ViewOrder,0) ViewOrder "
				+" from mPatternName "
				+" where NewsID=:NewsID "
				+"  and MediaID=:MediaID "
				+"  and PatternName=:PatternName ";
			this.m_sqlCmd.Parameters.Clear();
			AddParameter( this.m_sqlCmd, "NewsID", this.m_strNewsID );
			AddParameter( this.m_sqlCmd, "MediaID", this.m_strMediaID );
			AddParameter( this.m_sqlCmd, "PatternName", this.m_strPatternName );

			this.m_sqlDR = m_sqlCmd.ExecuteReader();
			// A stored mPatternName row gives the existing view order and marks the pattern as not
			// new. Otherwise the pattern goes after the highest order for this media: existing
			// orders 1 to 5 give 6, and none gives 0 + 1 = 1.
			if (this.m_sqlDR.Read())
			{
				this.m_nViewOrder = Convert.ToInt32(this.m_sqlDR["ViewOrder"]);
				this.m_bAddNew = false;
			}
			else
			{
				this.m_sqlCmd.CommandText = 
					"select nvl(max(ViewOrder),0) + 1 ViewOrder "
					+" from mPatternName "
					+" where NewsID=:NewsID "
					+"  and MediaID=:MediaID ";
				this.m_sqlCmd.Parameters.Clear();
				AddParameter( this.m_sqlCmd, "NewsID", this.m_strNewsID );
				AddParameter( this.m_sqlCmd, "MediaID", this.m_strMediaID );

				this.m_nViewOrder = Convert.ToInt32(this.m_sqlCmd.ExecuteScalar());
				this.m_bAddNew = true;
			}

			this.m_sqlDR.Close();
		}


//************************************************************************
//** 概  要 : ページ挿入
//************************************************************************
		private void InsertPage( int p_nNewPageID, string p_strGenreID, string p_strGenreName )
		{
			// The new row starts as page 00, which the renumbering below replaces, with StyleID
			// 01, ColorID 01, AdvertHeight 00 and a first process group of ProcessID A with no
			// ReferProcessID. Every further process refers to A and gets the chosen genre ID and
			// name.
			string	strNewPage		= "00,01,01,00,A,,"+p_strGenreID+","+p_strGenreName;
			string[]	arRow;

			//nProcessCountは外部変数で。
			for ( int i = 1 ; i < this.m_nProcessCount ; i++ )
			{
				strNewPage += "," + Constants.PROCESSID[i] 
					+ ",A,"
					+ p_strGenreID + "," 
					+ p_strGenreName;
			}

			//挿入
			this.m_arNewsData.Insert( p_nNewPageID -1, strNewPage);

			//全体の再ナンバリング
			for ( int i = 0; i < this.m_arNewsData.Count; i++ )
			{
				// Rewrites field 0 so that PageIDs run 01, 02, … in list order; ToString("00")
				// gives three digits from 100 on.
				strNewPage = (string)this.m_arNewsData[i];
				arRow = strNewPage.Split(',');
				arRow[0] = (i+1).ToString("00");
				strNewPage = String.Join(",",arRow);
				this.m_arNewsData[i] = strNewPage;
			}
		}
//************************************************************************
//** 概  要 : ページ削除
//************************************************************************
		private void DeletePage( string p_strPageID )
		{
			// p_strPageID is 1-based: page 3 removes index 2, and every later page moves up one
			// before renumbering.
			int nPage = Convert.ToInt16( p_strPageID );
			this.m_arNewsData.RemoveAt(nPage-1);

			//全体の再ナンバリング
			for ( int i = 0; i < this.m_arNewsData.Count; i++ )
			{
				string strOneLine = (string)this.m_arNewsData[i];
				string[] arRow;
				arRow = strOneLine.Split(',');
				arRow[0] = (i+1).ToString("00");
				strOneLine = String.Join(",",arRow);
				this.m_arNewsData[i] = strOneLine;
			}
		}


//************************************************************************
//** 概  要 : 紙面データ更新
//************************************************************************
		private void Update_mPattern()
		{
			// The posted ProcessCount, not the mMedia value, sets how many process groups are
			// written. Each posted row must therefore hold fields up to index 4×ProcessCount + 2.
			this.m_nProcessCount = Convert.ToInt32(Request["ProcessCount"]);

			string strSQL;
			int		i;
			string	strOneLine;
			string[]	arRow;
			int			j;

			//削除から登録までを一つのトランザクションにする（途中で失敗すれば接続を閉じるときにロールバック）
			this.m_sqlCmd.Transaction = this.m_sqlConn.BeginTransaction();

			//既存キー3項目で依存関係が3回ネストしているもの全てを削除
			strSQL = "delete from mPattern "
				+" where NewsID=:NewsID "
				+" and MediaID=:MediaID "
				+" and PatternName=:PatternName ";
			// Deletes by OldPatternName but re-inserts under PatternName, which is how a rename
			// takes effect.
			this.m_sqlCmd.CommandText = strSQL;
			this.m_sqlCmd.Parameters.Clear();
			AddParameter( this.m_sqlCmd, "NewsID", this.m_strNewsID );
			AddParameter( this.m_sqlCmd, "MediaID", this.m_strMediaID );
			AddParameter( this.m_sqlCmd, "PatternName", Request["OldPatternName"] );
			this.m_sqlCmd.ExecuteNonQuery();

			//ヘッダ的な参照テーブルを全削除
			strSQL = " delete from mPatternName " 
				+" where NewsID=:NewsID "
				+" and MediaID=:MediaID "
				+" and PatternName=:PatternName ";
			this.m_sqlCmd.CommandText = strSQL;
			this.m_sqlCmd.Parameters.Clear();
			AddParameter( this.m_sqlCmd, "NewsID", this.m_strNewsID );
			AddParameter( this.m_sqlCmd, "MediaID", this.m_strMediaID );
			AddParameter( this.m_sqlCmd, "PatternName", Request["OldPatternName"] );
			this.m_sqlCmd.ExecuteNonQuery();

			//ヘッダ挿入
			strSQL = 
				" insert into mPatternName (NewsID,MediaID,PatternName,ViewOrder) "
				+" values (:NewsID,:MediaID,:PatternName," 
				+ this.m_nViewOrder + ") ";
			// ViewOrder is concatenated into the SQL as an integer, while the three keys are bound
			// as parameters.
			this.m_sqlCmd.CommandText = strSQL;
			this.m_sqlCmd.Parameters.Clear();
			AddParameter( this.m_sqlCmd, "NewsID", this.m_strNewsID );
			AddParameter( this.m_sqlCmd, "MediaID", this.m_strMediaID );
			AddParameter( this.m_sqlCmd, "PatternName", this.m_strPatternName );
			this.m_sqlCmd.ExecuteNonQuery();

			//行数ぶん
			for ( i = 0 ; i < this.m_arNewsData.Count ; i++ )
			{
				strOneLine = (string)this.m_arNewsData[i];
				arRow = strOneLine.Split(',');

				//工程数ぶん
				for ( j = 0 ; j < this.m_nProcessCount ; j++ )
				{
					// A process that refers to another is stored with GenreID "000", which matches
					// the filter in LoadData's query. The genre name in field 7+4j is never
					// stored.
					if ( arRow[5+4*j] != "" ) arRow[6+4*j] = "000";

					strSQL = 
						" insert into mPattern (NewsID,MediaID,PatternName, "
						+"PageID,StyleID,ColorID,AdvertHeight, "
						+"ProcessID,ReferProcessID,GenreID ) "
						+" values ( "
						+":NewsID,:MediaID,:PatternName,"
						+":PageID,:StyleID,:ColorID,:AdvertHeight,"
						+":ProcessID,:ReferProcessID, :GenreID)";
					this.m_sqlCmd.CommandText = strSQL;
					this.m_sqlCmd.Parameters.Clear();
					AddParameter( this.m_sqlCmd, "NewsID", this.m_strNewsID );
					AddParameter( this.m_sqlCmd, "MediaID", this.m_strMediaID );
					AddParameter( this.m_sqlCmd, "PatternName", this.m_strPatternName );
					// PageID, StyleID, ColorID and AdvertHeight repeat on every process row of the
					// page. Offsets 4+4j to 6+4j select process j's group: j = 1 uses fields 8, 9
					// and 10.
					AddParameter( this.m_sqlCmd, "PageID", arRow[0] );
					AddParameter( this.m_sqlCmd, "StyleID", arRow[1] );
					AddParameter( this.m_sqlCmd, "ColorID", arRow[2] );
					AddParameter( this.m_sqlCmd, "AdvertHeight", arRow[3] );
					AddParameter( this.m_sqlCmd, "ProcessID", arRow[4+4*j] );
					AddParameter( this.m_sqlCmd, "ReferProcessID", arRow[5+4*j] );
					AddParameter( this.m_sqlCmd, "GenreID", arRow[6+4*j] );
					this.m_sqlCmd.ExecuteNonQuery();
				}
			}

			strSQL = "update mNewsName "
				+" set LockUser='',LockTime='',LockAddr='' "
				+" where NewsID=:NewsID ";

			this.m_sqlCmd.CommandText = strSQL;
			this.m_sqlCmd.Parameters.Clear();
			AddParameter( this.m_sqlCmd, "NewsID", this.m_strNewsID );
			this.m_sqlCmd.ExecuteNonQuery();
			// The commit comes after the unlock, so the lock release and the pattern rewrite take
			// effect together.
			this.m_sqlCmd.Transaction.Commit();

			Response.Write(" <script language='jscript'>window.opener.goBack();");
			Response.Write("window.close();</script>");
			Response.End();
		}


//************************************************************************
//** 概  要 : SQLパラメータ追加
//************************************************************************
		private void AddParameter( System.Data.OracleClient.OracleCommand p_sqlCmd, string p_strName, string p_strValue )
		{
			// Every value binds as Char, and null or empty strings become DBNull, so an empty
			// ReferProcessID or name is stored as NULL.
			System.Data.OracleClient.OracleParameter param
				= p_sqlCmd.Parameters.Add( p_strName, System.Data.OracleClient.OracleType.Char );
			if ( p_strValue == null || p_strValue == "" )
				param.Value = DBNull.Value;
			else
				param.Value = p_strValue;
		}


		// ユーザーポストバック
		private void Page_Unload(object sender, System.EventArgs e)
		{
			this.m_sqlConn.Close();
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent hooks Page_Load and Page_Unload before the base init runs.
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
