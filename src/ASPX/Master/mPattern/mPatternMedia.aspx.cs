/*
 * Lists every media of one news organization with its publication interval and how many patterns
 * each media has. NID falls back to Constants.IDS_NEWSID when it is absent or blank. Page_Load
 * runs both queries and leaves the media reader open in m_sqlDR after it returns; Page_Unload
 * closes the connection.
 */
namespace PELMERIO.ASPX.Master.mPattern
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OracleClient;

	/// <summary>
	/// mPatternMedia の概要の説明です。
	/// </summary>
	public class mPatternMedia : System.Web.UI.Page
	{
		private System.Data.OracleClient.OracleConnection	m_sqlConn;
		private System.Data.OracleClient.OracleCommand		m_sqlCmd;

		public System.Data.OracleClient.OracleDataReader	m_sqlDR;

		public string m_strNewsID;
		public string m_strNewsName;


		private void Page_Load(object sender, System.EventArgs e)
		{
			this.m_sqlConn  = new System.Data.OracleClient.OracleConnection(Constants.IDS_CONNECTION);
			this.m_sqlCmd	= new System.Data.OracleClient.OracleCommand();
			this.m_sqlCmd.Connection = this.m_sqlConn;
			this.m_sqlConn.Open();

			this.m_strNewsID	= Request["NID"];

			if( this.m_strNewsID == null || this.m_strNewsID.Trim() == "" )
			{this.m_strNewsID = Constants.IDS_NEWSID;}

			//新聞名
			this.m_sqlCmd.CommandText =	"select nvl(NewsName,' '),DeviceID from mNewsName where NewsID=:NewsID ";
			this.m_sqlCmd.Parameters.Clear();
			AddParameter( this.m_sqlCmd, "NewsID", this.m_strNewsID );
			// ExecuteScalar returns only the first column, NewsName; DeviceID is selected but not
			// read.
			this.m_strNewsName = (string)this.m_sqlCmd.ExecuteScalar();

			//一覧データ
			this.m_sqlCmd.CommandText =	"select t1.MediaID,"
				+"rtrim(nvl(t1.MediaName,' ')) MediaName, "
				+"decode(nvl(t1.PressInterval,' '),'01','日刊','02','週刊','03','月刊','不定期') PressInterval, "
				+"count(t2.PatternName) PatternCount "
				+" from mMedia t1 "
				+" ,mPatternName t2 "
				+" where t1.NewsID=:NewsID "
				+" and t1.NewsID=t2.NewsID(+) "
				+" and t1.MediaID=t2.MediaID(+) "
				+" group by t1.MediaID,MediaName,PressInterval ";
			// The outer join on mPatternName keeps media with no patterns, and
			// count(t2.PatternName) gives them 0. PressInterval codes 01, 02 and 03 map to daily,
			// weekly and monthly, and anything else maps to irregular.
			this.m_sqlCmd.Parameters.Clear();
			AddParameter( this.m_sqlCmd, "NewsID", this.m_strNewsID );
			this.m_sqlDR = this.m_sqlCmd.ExecuteReader();
		}

		// SQLパラメータ追加
		private void AddParameter( System.Data.OracleClient.OracleCommand p_sqlCmd, string p_strName, string p_strValue )
		{
			// Binds as Char; a null or empty value becomes DBNull.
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
