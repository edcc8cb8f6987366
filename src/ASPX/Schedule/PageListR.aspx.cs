/*
 * Builds the page-layout data for one newspaper, media, date, section and edition. Page_Load opens
 * a shared Oracle connection and reads the key from the request. LoadInitialData then fills the
 * header values (paper and media names, process and stage counts, fixed flag) plus the style and
 * color tables. Page lines from the posted PageInfo are added first. On a first request LoadData
 * appends tPages rows; a pattern load clears the list and refills it through Select_mPattern. Both
 * loaders hand their row query to AddNewsData, which folds each page's rows into one comma-joined
 * string. Page_Unload closes the connection.
 */
namespace PELMERIO
{
	using System;
	using System.Data;
	using System.Data.OracleClient;
	using System.Collections;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		PageListR の概要の説明です。
	/// </summary>
	public class PageListR : System.Web.UI.Page
	{
		/// <summary>
		/// Opened in Page_Load, used by every query run through m_sqlCmd, and closed in
		/// Page_Unload. The style and color tables use their own adapter connections instead.
		/// </summary>
		private OracleConnection	m_sqlConn;
		/// <summary>
		/// Reused for every query. Each caller clears and resets its parameters, except
		/// AddNewsData, which runs with the parameters its caller left bound.
		/// </summary>
		private OracleCommand		m_sqlCmd;
		private OracleDataReader	m_sqlDR;

		/// <summary>
		/// Number of process slots per page line, read from mMedia.ProcessCount. AddNewsData pads
		/// or trims each page to this count. It stays 0 when no mMedia row matches.
		/// </summary>
		public int					m_nProcessCount					= 0;
		public int					m_nStageCount						= 0;
		public string				m_strNewsID;
		public string				m_strNewsName;
		public string				m_strMediaID;
		public string				m_strNewsDate;
		public string				m_strSectionID;
		public string				m_strEditionID;
		public string				m_strPressInterval;
		public string				m_strDateBegin;
		public string				m_strDateEnd;
		public string				m_strMediaName;
		public DateTime			m_dtNewsDate;
		/// <summary>
		/// One comma-joined string per page; AddNewsData sets the field layout.
		/// </summary>
		public ArrayList		m_arNewsData						= new ArrayList();
		public string				m_strAddNew							= "";
		/// <summary>
		/// True only when tSchedule.FixedID is '1' for the page key; it stays false when no
		/// schedule row exists.
		/// </summary>
		public bool					m_bFixedID							= false;
		public DataTable		m_dtStyle;
		public DataTable		m_dtColor;
		public string				m_strSwitchGenreList;


		// データベースの初期化を含む、サーバーへの要求ごとに必要な処理
		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			// QueryStringからの値取得
			m_strNewsID		= Request["NewsID"];
			m_strMediaID	= Request["MediaID"];
			m_strDateBegin= Request["DateBegin"];
			m_strDateEnd	= Request["DateEnd"];
			m_strNewsDate	= Request["NewsDate"];
			// Parsed only when present, and Convert.ToDateTime throws FormatException on text it
			// cannot read. The queries bind the string form, not m_dtNewsDate.
			if ((m_strNewsDate != null) && (m_strNewsDate != ""))
				m_dtNewsDate = Convert.ToDateTime(m_strNewsDate);
			// A missing or empty section or edition falls back to the constant default before
			// SetKeyParameters binds it.
			m_strSectionID= Request["SectionID"];
			if ((m_strSectionID == null) || (m_strSectionID == ""))
				m_strSectionID = Constants.IDS_SECTIONID;
			m_strEditionID= Request["EditionID"];
			if ((m_strEditionID == null) || (m_strEditionID == ""))
				m_strEditionID = Constants.IDS_EDITIONID;

			// 初期データのロード
			LoadInitialData();
			#region	版表示名対応
			// A non-blank PressName from the request replaces the name LoadInitialData chose, so
			// this must run after that call.
			string strParaM				= Request["PressName"];
			if (strParaM != null)
			{
				if (strParaM.Trim() != "")
					m_strMediaName = strParaM.Trim();
			}
			#endregion	版表示名対応

			// ページ情報の取得
			string strAction = Request["ACT"];
			string	strPageInfo = Request["PageInfo"];

			if ((strPageInfo != null)&&(strPageInfo!=""))
			{
				// Pieces are split on the full-width slash, and the last piece (after the trailing
				// separator) is dropped. Each kept piece loses its first character, so
				// "a1,2／b3,4／" yields "1,2" and "3,4". Every kept piece needs at least one
				// character or Substring(1) throws.
				string[]	pages = strPageInfo.Split('／');
				for (int i = 0; i < pages.Length-1; i++)
				{
					strPageInfo = pages[i].Substring(1);
					m_arNewsData.Add(strPageInfo);
				}
			}

			// A missing ACT counts as a first request, and LoadData appends its lines after any
			// PageInfo entries. Any ACT other than the two constants runs neither loader, so the
			// list holds only the PageInfo entries.
			if ((strAction == null) || (strAction == Constants.IDN_PAGE_START))			// 初回time
			{
				// ニュースデータ情報をロード
				LoadData();
			}
			else if (strAction == Constants.IDN_PAGE_PATTERNLOAD)		// パターン呼出し後
			{
				// PatternName is required on this path: a missing value makes Trim throw
				// NullReferenceException.
				string	strParaP			= Request["PatternName"].Trim();							// パターン名取得

				// Pattern lines replace whatever PageInfo put in the list.
				m_arNewsData.Clear();

				Select_mPattern(strParaP);
				m_strAddNew							= "変更";
				// Unlike the earlier check, this assigns the untrimmed value, so a blank PressName
				// also overwrites the media name on a pattern load.
				if (strParaM != null)
					m_strMediaName = strParaM;
			}
		}


		/// <summary>
		/// 紙名情報、版情報＋版名、版名、版表示インターバルの取得
		/// </summary>
		private void LoadInitialData()
		{
			//紙名情報
			m_sqlCmd.CommandText = "select nvl(NewsName,' ') " 
				+ "from mNewsName "
				+ "where NewsID=:NewsID "
				;
			// Clear is needed because the same command still carries parameters from earlier
			// queries. ExecuteScalar returns null when no mNewsName row matches, which leaves the
			// name null.
			m_sqlCmd.Parameters.Clear();
			SetParameter(m_sqlCmd.Parameters, "NewsID", m_strNewsID);
			m_strNewsName				= (string)m_sqlCmd.ExecuteScalar();

			// 版情報
			#region	版表示名対応
			m_strMediaName = "";
			// nvl fills empty columns so the casts below get values. An empty PressInterval takes
			// the special constant, which triggers the tSchedule lookup. SwitchGenreList is read
			// with ToString because Oracle treats '' as null, so it can still arrive as DBNull,
			// whose ToString is empty.
			string strSQL = "select nvl(MediaName,' ') MediaName, nvl(ProcessCount,0) ProcessCount, " +
					"nvl(StageCount,'0') StageCount, nvl(PressInterval,'" 
					+ Constants.IDS_PRESSINTERVAL_SPECIAL + "') PressInterval, "
					+ " nvl(SwitchGenreList,'') SwitchGenreList " 
					+ " from mMedia " 
					+ " where NewsID=:NewsID " 
					+ "   and MediaID=:MediaID "
					;
			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.Parameters.Clear();
			SetParameter(m_sqlCmd.Parameters, "NewsID", m_strNewsID);
			SetParameter(m_sqlCmd.Parameters, "MediaID", m_strMediaID);
			m_sqlDR = m_sqlCmd.ExecuteReader();
			if(m_sqlDR.Read())
			{
				m_strMediaName			= ((string)m_sqlDR["MediaName"]).Trim();
				m_nProcessCount			= Convert.ToInt16(m_sqlDR["ProcessCount"]);
				m_nStageCount			= Convert.ToInt16(m_sqlDR["StageCount"]);
				m_strPressInterval	= ((string)m_sqlDR["PressInterval"]).Trim();
				m_strSwitchGenreList = m_sqlDR["SwitchGenreList"].ToString().Trim();
			}
			// The reader is closed before the command is given new text and parameters.
			m_sqlDR.Close();
			// For the special interval, a non-blank tSchedule.PressName for this exact page key
			// overrides the media name. A blank or missing row keeps the name.
			if(m_strPressInterval == Constants.IDS_PRESSINTERVAL_SPECIAL)
			{
				strSQL = "select nvl(PressName,' ') PressName from tSchedule "
					+ " where NewsID = :NewsID " 
					+ " and MediaID = :MediaID " 
					+ " and NewsDate = :NewsDate " 
					+ " and SectionID = :SectionID " 
					+ " and EditionID = :EditionID " 
					;
				m_sqlCmd.CommandText = strSQL;
				m_sqlCmd.Parameters.Clear();
				SetKeyParameters(m_sqlCmd.Parameters);
				m_sqlDR = m_sqlCmd.ExecuteReader();
				if(m_sqlDR.Read())
				{
					if (((string)m_sqlDR["PressName"]).Trim() != "")
						m_strMediaName			= ((string)m_sqlDR["PressName"]).Trim();
				}
				m_sqlDR.Close();
			}
			#endregion	版表示名対応

			// 版固定情報
			m_sqlCmd.CommandText = " select decode(nvl(FixedID,'0'),'1','true','false') FixedID "
				+ " from tSchedule "
				+ " where NewsID=:NewsID "
				+ " and MediaID=:MediaID "
				+ " and NewsDate=:NewsDate "
				+ " and SectionID=:SectionID "
				+ " and EditionID=:EditionID "
				;
			m_sqlCmd.Parameters.Clear();
			SetKeyParameters(m_sqlCmd.Parameters);
			m_sqlDR = m_sqlCmd.ExecuteReader();
			if(m_sqlDR.Read())
			{
				m_bFixedID = bool.Parse((string)m_sqlDR["FixedID"]);
			}
			m_sqlDR.Close();

			// Both methods fill DataTables through separate adapters built from the connection
			// string, so they do not depend on m_sqlCmd or its reader state.
			LoadStyle();
			LoadColor();
		}


		/// <summary>
		/// 処理順に対応する記事区分の一覧を設定
		/// </summary>
		private void LoadStyle()
		{
			// Fill opens and closes the adapter's own connection. Rows come ordered by StyleID,
			// and a null name becomes a space.
			string strSQL	= "select StyleID, nvl(StyleName, ' ') StyleName "
				+ "  from mStyle "
				+ "  where NewsID=:NewsID "
				+ "   and MediaID=:MediaID "
				+ " order by StyleID";
			OracleDataAdapter	sda	= new OracleDataAdapter(strSQL, Constants.IDS_CONNECTION);
			SetParameter(sda.SelectCommand.Parameters, "NewsID", m_strNewsID);
			SetParameter(sda.SelectCommand.Parameters, "MediaID", m_strMediaID);
			m_dtStyle							= new DataTable();
			sda.Fill(m_dtStyle);
		}


		/// <summary>
		/// 処理順に対応するカラー情報の一覧を取得
		/// </summary>
		private void LoadColor()
		{
			// Colors are keyed only by NewsID, so every media of the paper shares one list.
			string strSQL	= "select ColorID, nvl(ColorName, ' ') ColorName "
				+ "  from mColor "
				+ "  where NewsID=:NewsID "
				+ " order by ColorID";
			OracleDataAdapter	sda	= new OracleDataAdapter(strSQL, Constants.IDS_CONNECTION);
			SetParameter(sda.SelectCommand.Parameters, "NewsID", m_strNewsID);
			m_dtColor							= new DataTable();
			sda.Fill(m_dtColor);
		}


		/// <summary>
		/// Counts the distinct ProcessIDs stored for this page key, then passes the row query to
		/// AddNewsData. That query runs with the five key parameters still bound from the count
		/// query, so the count must come first and nothing may clear the parameters in between.
		/// </summary>
		private void LoadData()
		{
			// 処理順数取得
			string strSQL =
				  " select count(X.ProcessID) ProcessCount "
				+ "  from (select distinct NewsID,MediaID,ProcessID "
				+ "	from tPages "
				+ "  where NewsID = :NewsID "
				+ "    and NewsID = :NewsID "
				+ "    and MediaID = :MediaID "
				+ "    and NewsDate = :NewsDate "
				+ "    and SectionID = :SectionID "
				+ "    and EditionID = :EditionID) X"
				;
			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.Parameters.Clear();
			SetKeyParameters(m_sqlCmd.Parameters);
			int ndbProcessCount = Convert.ToInt32(m_sqlCmd.ExecuteScalar());

			// ページ情報取得
			strSQL =
				  " select distinct"
				+ " nvl(t1.PageID,'00') PageID,"
				+ " nvl(t1.StyleID,'00') StyleID,"
				+ " nvl(t1.ColorID,'00') ColorID, "
				+ " nvl(t1.AdvertHeight,0) AdvertHeight, "
				+ " rtrim(nvl(t5.ProcessID,' ')) ProcessID, "
				+ " rtrim(nvl(t5.ReferProcessID,' ')) ReferProcessID, "
				+ " nvl(t1.GenreID,'000') GenreID,"
				+ " nvl(rtrim(t2.GenreName),'(未定)') GenreName "
				+ "from tPages t1 , "
				+ "     mGenre t2, "
				+ "     tPages t5 "
				+ "where t1.NewsID = t2.NewsID(+) "
				+ "  and t1.MediaID = t2.MediaID(+) "
				+ "  and t1.GenreID = t2.GenreID(+) "
				+ "  and t1.NewsID = t5.NewsID "
				+ "  and t1.MediaID = t5.MediaID "
				+ "  and t1.NewsDate = t5.NewsDate "
				+ "  and t1.SectionID = t5.SectionID "
				+ "  and t1.EditionID = t5.EditionID "
				+ "  and t1.PageID = t5.PageID "
				+ "  and ( (t1.GenreID <> '000' and t1.GenreID Is Not Null) "
				+ "        or "
				+ "        (t1.GenreID = '000' and t1.ReferProcessID Is null ) ) "
				+ "  and (t1.ProcessID = t5.ReferProcessID or t1.ProcessID = t5.ProcessID) "
				+ "  and t1.NewsID = :NewsID "
				+ "  and t1.MediaID = :MediaID "
				+ "  and t1.NewsDate = :NewsDate "
				+ "  and t1.SectionID = :SectionID "
				+ "  and t1.EditionID = :EditionID "				
				+ " order by PageID,ProcessID "
				;

			// Each row carries PageID, StyleID, ColorID, AdvertHeight, ProcessID, ReferProcessID,
			// GenreID and GenreName, in that order, and AddNewsData reads them by index. The
			// self-join pairs a page row with rows whose ProcessID or ReferProcessID equals its
			// ProcessID. The outer join to mGenre turns a missing genre name into the undecided
			// placeholder.
			AddNewsData(strSQL, ndbProcessCount);
		}


		/// <summary>
		/// 指定したパターンを表示
		/// </summary>
		/// <param name="p_strPatternName">指定したパターン名</param>
		private void Select_mPattern(string p_strPatternName)
		{
			// 処理順数取得
			string strSQL = " select count(X.ProcessID) ProcessCount "
				+ "  from (select distinct NewsID,MediaID,PatternName, ProcessID "
				+ "	from mPattern "
				+ "  where NewsID = :NewsID "
				+ "    and MediaID = :MediaID "
				+ "    and PatternName = :PatternName ) X "
				;
			// Follows the same two steps as LoadData, but over the named pattern's mPattern rows,
			// with no date, section or edition. The three parameters bound here stay on m_sqlCmd
			// for the row query.
			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.Parameters.Clear();
			SetParameter(m_sqlCmd.Parameters, "NewsID", m_strNewsID);
			SetParameter(m_sqlCmd.Parameters, "MediaID", m_strMediaID);
			SetParameter(m_sqlCmd.Parameters, "PatternName", p_strPatternName);
			int ndbProcessCount = Convert.ToInt32(m_sqlCmd.ExecuteScalar());

			

			// ページ情報の取得（ヘッダは未定義）
			strSQL =
					"select distinct nvl(t1.PageID,'00') PageID,"
				+ "  nvl(t1.StyleID,'00') StyleID,"
				+ "  nvl(t1.ColorID,'00') ColorID, "
				+ "  nvl(t1.AdvertHeight,0) AdvertHeight, "
				+ "  rtrim(nvl(t5.ProcessID,' ')) ProcessID, "
				+ "  rtrim(nvl(t5.ReferProcessID,' ')) ReferProcessID, "
				+ "  nvl(t1.GenreID,'000') GenreID, "
				+ "  nvl(rtrim(t2.GenreName),'(未定)') GenreName "
				+ "from mPattern t1, "
				+ "     mGenre t2, "
				+ "     mPattern t5 "
				+ "where t1.NewsID = t2.NewsID(+) "
				+ "  and t1.MediaID = t2.MediaID(+) "
				+ "  and t1.GenreID = t2.GenreID(+) "
				+ "  and t1.NewsID = t5.NewsID "
				+ "  and t1.MediaID = t5.MediaID "
				+ "  and t1.PatternName = t5.PatternName "
				+ "  and t1.PageID = t5.PageID "
				+ "  and ( (t1.GenreID <> '000' and t1.GenreID Is Not Null) "
				+ "        or "
				+ "        (t1.GenreID = '000' and t1.ReferProcessID Is null ) ) "
				+ "  and (t1.ProcessID = t5.ReferProcessID or t1.ProcessID = t5.ProcessID) "
				+ "  and t1.NewsID = :NewsID "
				+ "  and t1.MediaID = :MediaID "
				+ "  and t1.PatternName = :PatternName "
				+ "  order by PageID,ProcessID "
				;

		// The column order matches LoadData's query, which AddNewsData depends on.
		AddNewsData(strSQL, ndbProcessCount);
		}



		/// <summary>
		/// Builds one string per page from consecutive rows. The first row gives all eight columns;
		/// each further slot below p_ndbProcessCount reads one more row and appends its last four
		/// columns. Slots beyond that get PROCESSID[i], an empty refer ID, genre 000 and the
		/// undecided label. Rows beyond m_nProcessCount are read and discarded, so the next page
		/// starts on its own first row. This assumes each page yields exactly p_ndbProcessCount
		/// consecutive rows.
		/// </summary>
		private void AddNewsData(string p_strSQL, int p_ndbProcessCount)
		{
			m_sqlCmd.CommandText = p_strSQL;
			m_sqlDR = m_sqlCmd.ExecuteReader();


			int	i = 1;
			int	j = 0;

			while(m_sqlDR.Read())
			{
				string	strPageInfo = (string)m_sqlDR[0];
				j = 1;
				for (; j < 8; j++)
				{
					strPageInfo += ","+m_sqlDR[j].ToString();
				}
				// Example: with m_nProcessCount 3 and p_ndbProcessCount 2, slot 1 reads the page's
				// second row and slot 2 appends the placeholder, giving 8+4+4 fields. With
				// m_nProcessCount 0 or 1 this loop does not run.
				for (; i < m_nProcessCount; i++)
				{
					if(i < p_ndbProcessCount)
					{
						m_sqlDR.Read();
						j = 4;
						for (; j < 8; j++)
						{
							strPageInfo += ","+ m_sqlDR[j].ToString();
						}
					}
					else
					{
						// 処理順マスタより値取得
						strPageInfo += "," + Constants.PROCESSID[i] + ",";
						strPageInfo += ","+"000"+",";
						strPageInfo += "未定";
					}
				}
				int k;
				// After the loop, i equals m_nProcessCount, or stays 1 if the loop did not run, so
				// this consumes the page's remaining rows. For example, with 2 slots and 4 stored
				// processes, rows 3 and 4 are skipped.
				for (k = i; k < p_ndbProcessCount; k++)
				{
					m_sqlDR.Read();
				}


				// Reset so the next page starts again at slot 1.
				i = 1;
				m_arNewsData.Add(strPageInfo);
			}

			m_sqlDR.Close();
		}


		// SQLパラメータを設定
		private static void SetParameter(OracleParameterCollection p_params, string p_strName, string p_strValue)
		{
			// Every parameter is bound as Char. A null value becomes DBNull, so comparing a column
			// against it matches no row.
			p_params.Add(p_strName, OracleType.Char).Value = (p_strValue == null) ? (object)DBNull.Value : p_strValue;
		}


		// 紙面キーのSQLパラメータを設定
		private void SetKeyParameters(OracleParameterCollection p_params)
		{
			// These five columns identify one schedule page in both tSchedule and tPages.
			SetParameter(p_params, "NewsID", m_strNewsID);
			SetParameter(p_params, "MediaID", m_strMediaID);
			SetParameter(p_params, "NewsDate", m_strNewsDate);
			SetParameter(p_params, "SectionID", m_strSectionID);
			SetParameter(p_params, "EditionID", m_strEditionID);
		}


		// データベース リソースの破棄
		private void Page_Unload(object sender, System.EventArgs e)
		{
			// Runs after rendering and closes the connection opened in Page_Load.
			m_sqlConn.Close();
		}



		#region Web フォーム デザイナで生成されたコード 
		/// <summary>
		/// InitializeComponent wires Page_Load and Page_Unload before the base OnInit runs.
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
		///		デザイナ サポートに必要なメソッドです。
		///		このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Unload += new System.EventHandler(this.Page_Unload);
		}
		#endregion

	}
}
