/*
 * Lists every media of the news named by NID, with its publication interval and number of genres.
 * Page_Load reads the news name and leaves a reader over the media rows open on the public
 * m_sqlDR; Page_Unload closes the connection.
 */
namespace PELMERIO.ASPX.Master.mGenre
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OracleClient;
	using PELMERIO.ASPX;

	public class mGenreMedia : System.Web.UI.Page
	{
		private OracleConnection	m_sqlConn;
		private OracleCommand		m_sqlCmd;
		public OracleDataReader	m_sqlDR;

		//新聞ＩＤ＆新聞名宣言
		public string m_strNewsID;
		public string m_strNewsName;

		private void Page_Load(object sender, System.EventArgs e)
		{
			//ＤＢ接続の設定
			m_sqlConn=new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd=new OracleCommand();
			m_sqlCmd.Connection=m_sqlConn;
			m_sqlConn.Open();

			//URLパラメタ取得
			//新聞ＩＤ取得＆名称取得
			m_strNewsID=Request["NID"];
			if((m_strNewsID==null)||(m_strNewsID.Trim()==""))
				m_strNewsID=Constants.IDS_NEWSID;
			
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.CommandText="select nvl(NewsName,' '),DeviceID from mNewsName "
								+"where NewsID=:NewsID ";
			AddParam("NewsID",m_strNewsID);
			// ExecuteScalar returns only the first column of the first row, here the news name.
			m_strNewsName=(string)m_sqlCmd.ExecuteScalar();
			
			//媒体環境情報を獲得
			
			m_sqlCmd.Parameters.Clear();
			// The (+) outer join keeps media with no genres, and count(t2.GenreID) counts only
			// non-null IDs, so those media show 0. PressInterval '01', '02' and '03' map to daily,
			// weekly and monthly labels. A null becomes '00' and, like any other code, gets the
			// irregular label.
			m_sqlCmd.CommandText="select t1.MediaID,rtrim(nvl(t1.MediaName,' ')) MediaName,"
								+" decode(nvl(PressInterval,'00') "
								+" ,'01','日刊','02','週刊','03','月刊','不定期') "
								+" PressInterval, count(t2.GenreID) GenreCount "
								+" from mMedia t1 "
								+" ,mGenre t2 "
								+" where t1.NewsID=:NewsID "
								+" and t1.NewsID=t2.NewsID(+) "
								+" and t1.MediaID=t2.MediaID(+) "
								+" group by t1.MediaID,MediaName,PressInterval "
								+" order by t1.MediaID ";
			AddParam("NewsID",m_strNewsID);
			m_sqlDR=m_sqlCmd.ExecuteReader();
		}

		//パラメタ追加
		private void AddParam(string p_strName, string p_strValue)
		{
			object objValue=p_strValue;
			if(objValue==null)
				objValue=DBNull.Value;
			m_sqlCmd.Parameters.Add(new OracleParameter(p_strName,objValue));
		}

		private void Page_Unload(object sender, System.EventArgs e)
		{
			m_sqlConn.Close();
		}

		#region Web Form Designer generated code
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
