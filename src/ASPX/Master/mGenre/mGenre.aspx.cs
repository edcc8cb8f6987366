/*
 * Lists the genres of one media for the news named by NID and MID. Page_Load reads the news and
 * media names and computes the next free GenreID for that media. It then leaves a reader over the
 * genre rows open on the public m_sqlDR, and the connection that reader uses stays open until
 * Page_Unload closes it.
 */
namespace PELMERIO.ASPX.Master.mGenre
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OracleClient;
	using PELMERIO.ASPX;
	
	public class mGenre : System.Web.UI.Page
	{
		public OracleConnection		m_sqlConn;
		private OracleCommand		m_sqlCmd;
		public OracleDataReader	m_sqlDR;


		//新聞ＩＤ＆新聞名宣言
		public string m_strNewsID;
		public string m_strNewsName;

		//媒体ＩＤ＆媒体名宣言
		public string m_strMediaID;
		public string m_strMediaName;
		
		//新規ＧＩＤ
		public int	m_nNewGenreID;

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
			
			//媒体ＩＤ取得
			m_strMediaID=Request["MID"];
			
			//新聞名称
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.CommandText="select nvl(NewsName,' ') from mNewsName "
								+"where NewsID=:NewsID ";
			AddParam("NewsID",m_strNewsID);
			m_strNewsName=(string)m_sqlCmd.ExecuteScalar();
			
			//媒体名称
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.CommandText="select nvl(MediaName,' ') from mMedia "
								+"where NewsID=:NewsID "
								+"and MediaID=:MediaID ";
			AddParam("NewsID",m_strNewsID);
			// MID has no fallback; a missing MID binds as DBNull, matches no row, and leaves
			// m_strMediaName null.
			AddParam("MediaID",m_strMediaID);
			m_strMediaName=(string)m_sqlCmd.ExecuteScalar();
			
			
			//新規ＧＩＤを求める
			m_sqlCmd.Parameters.Clear();
			// The next GenreID is the largest existing one plus 1, or 1 when the media has none;
			// for GenreIDs 1, 2 and 5 it is 6.
			m_sqlCmd.CommandText="select nvl(max(GenreID),0) + 1 NewGenreID "
								+" from mGenre "
								+" where NewsID=:NewsID "
								+" and MediaID=:MediaID ";
			AddParam("NewsID",m_strNewsID);
			AddParam("MediaID",m_strMediaID);
			m_nNewGenreID=System.Convert.ToInt32(m_sqlCmd.ExecuteScalar());
			
			//面一覧情報を獲得
			m_sqlCmd.Parameters.Clear();
			// Rows come back ordered by GenreID, with trailing spaces trimmed from both names.
			m_sqlCmd.CommandText="select GenreID,rtrim(nvl(GenreName,'')) GenreName,"
								+"rtrim(nvl(GenreFullName,'')) GenreFullName"
								+" from mGenre "
								+" where NewsID=:NewsID "
								+" and MediaID=:MediaID "
								+" order by GenreID  ";
			AddParam("NewsID",m_strNewsID);
			AddParam("MediaID",m_strMediaID);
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
