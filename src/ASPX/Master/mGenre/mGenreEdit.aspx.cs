/*
 * Edits one genre row in mGenre, keyed by NewsID, MediaID and GenreID, together with its two names
 * and twelve path fields. Without ACT, LoadData fills the public fields from the database for
 * display. With ACT, Page_Load copies the posted form fields into the same members, and
 * UpdateGenre deletes, inserts or updates the row, releases the news lock, and tells the opener
 * window to go back before closing. Both paths share one connection and command opened in
 * Page_Load and closed in Page_Unload.
 */
namespace PELMERIO.ASPX.Master.mGenre
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OracleClient;
	using PELMERIO.ASPX;

	public class mGenreEdit : System.Web.UI.Page
	{
		private OracleConnection	m_sqlConn;
		private OracleCommand		m_sqlCmd;
		private OracleDataReader	m_sqlDR;


		//新聞ＩＤ＆新聞名宣言
		public string m_strNewsID;
		public string m_strNewsName;

		//媒体ＩＤ＆媒体名宣言
		public string m_strMediaID;
		public string m_strMediaName;
		
		//面ＩＤ＆面名宣言
		public string m_strGenreID;
		public string m_strGenreName;
		public string m_strGenreFullName;
		
		/// <summary>
		/// The path fields stay null when LoadData finds no row, and on save they are null when
		/// their text box is not posted, which AddParam binds as DBNull.
		/// </summary>
		public string m_strBasisPathRight;
		public string m_strBasisPathLeft;
		public string m_strBasisPathSpreadA;
		public string m_strBasisPathSpreadB;
		public string m_strBasisPathSpreadC;
		public string m_strBasisPathHead;
		public string m_strBasisPathTail;
		public string m_strNombrePathRight;
		public string m_strNombrePathLeft;
		public string m_strNombrePathSpread;
		public string m_strNombrePathHead;
		public string m_strNombrePathTail;
		

		private void Page_Load(object sender, System.EventArgs e)
		{
			//ＤＢ接続の設定
			m_sqlConn=new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd=new OracleCommand();
			m_sqlCmd.Connection=m_sqlConn;
			m_sqlConn.Open();


			//URLパラメタ取得
			//新聞ＩＤ取得＆面ＩＤ取得
			m_strNewsID=Request["NID"];
			// Only NID has a fallback, Constants.IDS_NEWSID; MID and GID are taken as sent, and a
			// null one binds as DBNull and matches no row.
			if((m_strNewsID==null)||(m_strNewsID.Trim()==""))
				m_strNewsID=Constants.IDS_NEWSID;
			
			//媒体ＩＤ取得
			m_strMediaID=Request["MID"];

			//面ＩＤ取得
			m_strGenreID=Request["GID"];
			
			//Actionパラメタ取得
			string strMode=Request["ACT"];
			// The form fields are read before UpdateGenre runs because its insert and update bind
			// these member fields, not the request directly.
			if(strMode!=null){
				m_strGenreName=Request["txtGenreName"];
				m_strGenreFullName=Request["txtGenreFullName"];

				m_strBasisPathRight=Request["txtBasisPathRight"];
				m_strBasisPathLeft=Request["txtBasisPathLeft"];
				m_strBasisPathSpreadA=Request["txtBasisPathSpreadA"];
				m_strBasisPathSpreadB=Request["txtBasisPathSpreadB"];
				m_strBasisPathSpreadC=Request["txtBasisPathSpreadC"];
				m_strBasisPathHead=Request["txtBasisPathHead"];
				m_strBasisPathTail=Request["txtBasisPathTail"];
				m_strNombrePathRight=Request["txtNombrePathRight"];
				m_strNombrePathLeft=Request["txtNombrePathLeft"];
				m_strNombrePathSpread=Request["txtNombrePathSpread"];
				m_strNombrePathHead=Request["txtNombrePathHead"];
				m_strNombrePathTail=Request["txtNombrePathTail"];
				
				// ACT is passed through as the action, so the form must post exactly delete or
				// insert to get those statements.
				this.UpdateGenre(strMode);
			}else{
				this.LoadData();
			}
		}
		
		/// <summary>
		/// Fills the display fields with three lookups; a missing news or media row leaves its name
		/// null, since ExecuteScalar returns null then.
		/// </summary>
		private void LoadData()
		{
			//新聞名称を獲得
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.CommandText="select nvl(NewsName,' ') "
								+" from mNewsName"
								+" where NewsID=:NewsID ";
			AddParam("NewsID",m_strNewsID);
			m_strNewsName=(string)m_sqlCmd.ExecuteScalar();

			//媒体名称を獲得
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.CommandText="select nvl(MediaName,' ') "
								+" from mMedia"
								+" where NewsID=:NewsID"
								+" and MediaID=:MediaID ";
			AddParam("NewsID",m_strNewsID);
			AddParam("MediaID",m_strMediaID);
			m_strMediaName=(string)m_sqlCmd.ExecuteScalar();
			
			//指定面情報を獲得
			m_sqlCmd.Parameters.Clear();
			// nvl maps each null column to ' ', so the string casts below never meet DBNull, and
			// Trim then turns ' ' into an empty string.
			m_sqlCmd.CommandText="select GenreID, "
								+" nvl(GenreName,' ') GenreName, "
								+" nvl(GenreFullName,' ') GenreFullName,"
								+"nvl(BasisPathRight,' ') BasisPathRight, "
								+" nvl(BasisPathLeft,' ') BasisPathLeft, "
								+" nvl(BasisPathSpreadA,' ') BasisPathSpreadA, "
								+" nvl(BasisPathSpreadB,' ') BasisPathSpreadB, "
								+" nvl(BasisPathSpreadC,' ') BasisPathSpreadC, "
								+" nvl(BasisPathHead,' ') BasisPathHead, "
								+" nvl(BasisPathTail,' ') BasisPathTail, "
								+" nvl(NombrePathRight,' ') NombrePathRight, "
								+" nvl(NombrePathLeft,' ') NombrePathLeft, "
								+" nvl(NombrePathSpread,' ') NombrePathSpread, "
								+" nvl(NombrePathHead,' ') NombrePathHead, "
								+" nvl(NombrePathTail,' ') NombrePathTail "
								+" from mGenre "
								+" where NewsID=:NewsID "
								+"   and MediaID=:MediaID "
								+"   and GenreID=:GenreID ";
			AddParam("NewsID",m_strNewsID);
			AddParam("MediaID",m_strMediaID);
			AddParam("GenreID",m_strGenreID);
			m_sqlDR=m_sqlCmd.ExecuteReader();
			// When no row matches, the genre fields keep the null values they started with.
			if(m_sqlDR.Read()){
				m_strGenreName=((string)m_sqlDR["GenreName"]).Trim();
				m_strGenreFullName=((string)m_sqlDR["GenreFullName"]).Trim();

				m_strBasisPathRight=((string)m_sqlDR["BasisPathRight"]).Trim();
				m_strBasisPathLeft=((string)m_sqlDR["BasisPathLeft"]).Trim();
				m_strBasisPathSpreadA=((string)m_sqlDR["BasisPathSpreadA"]).Trim();
				m_strBasisPathSpreadB=((string)m_sqlDR["BasisPathSpreadB"]).Trim();
				m_strBasisPathSpreadC=((string)m_sqlDR["BasisPathSpreadC"]).Trim();
				m_strBasisPathHead=((string)m_sqlDR["BasisPathHead"]).Trim();
				m_strBasisPathTail=((string)m_sqlDR["BasisPathTail"]).Trim();
				m_strNombrePathRight=((string)m_sqlDR["NombrePathRight"]).Trim();
				m_strNombrePathLeft=((string)m_sqlDR["NombrePathLeft"]).Trim();
				m_strNombrePathSpread=((string)m_sqlDR["NombrePathSpread"]).Trim();
				m_strNombrePathHead=((string)m_sqlDR["NombrePathHead"]).Trim();
				m_strNombrePathTail=((string)m_sqlDR["NombrePathTail"]).Trim();
			}
			m_sqlDR.Close();

		}
		
		/// <summary>
		/// Chooses the statement by action: "delete", "insert", and any other value is treated as
		/// an update. strMes holds the verb shown in the error text.
		/// </summary>
		private void UpdateGenre(string p_strAction)
		{
			//sql文
			string strSql;
			string strMes="更新";
			
			// Cleared once here; each branch then adds only the parameters its own statement uses.
			m_sqlCmd.Parameters.Clear();
			if(p_strAction=="delete"){
				strSql="delete from mGenre "
					+" where NewsID=:NewsID "
					+"   and MediaID=:MediaID "
					+"   and GenreID=:GenreID ";
				AddParam("NewsID",m_strNewsID);
				AddParam("MediaID",m_strMediaID);
				AddParam("GenreID",m_strGenreID);
				strMes="削除";
			}else if(p_strAction=="insert"){
				strSql="insert into mGenre ( NewsID, MediaID, GenreID, GenreName,"
					+"GenreFullName, BasisPathRight, BasisPathLeft, BasisPathSpreadA, BasisPathSpreadB, BasisPathSpreadC, BasisPathHead, BasisPathTail, NombrePathRight, NombrePathLeft, NombrePathSpread, NombrePathHead, NombrePathTail) "
					+" values ( :NewsID"
					+" ,:MediaID"
					+" ,:GenreID,:GenreName"
					+" ,:GenreFullName"
					+" ,:BasisPathRight";
				strSql +=" ,:BasisPathLeft";
				strSql +=" ,:BasisPathSpreadA";
				strSql +=" ,:BasisPathSpreadB";
				strSql +=" ,:BasisPathSpreadC";
				strSql +=" ,:BasisPathHead";
				strSql +=" ,:BasisPathTail";
				strSql +=" ,:NombrePathRight";
				strSql +=" ,:NombrePathLeft";
				strSql +=" ,:NombrePathSpread";
				strSql +=" ,:NombrePathHead";
				strSql +=" ,:NombrePathTail ) ";
				
				AddParam("NewsID",m_strNewsID);
				AddParam("MediaID",m_strMediaID);
				// The new row's GenreID comes from the txtGenreID field, not from the GID in the
				// URL.
				AddParam("GenreID",Request["txtGenreID"]);
				AddParam("GenreName",m_strGenreName);
				AddParam("GenreFullName",m_strGenreFullName);
				AddParam("BasisPathRight",m_strBasisPathRight);
				AddParam("BasisPathLeft",m_strBasisPathLeft);
				AddParam("BasisPathSpreadA",m_strBasisPathSpreadA);
				AddParam("BasisPathSpreadB",m_strBasisPathSpreadB);
				AddParam("BasisPathSpreadC",m_strBasisPathSpreadC);
				AddParam("BasisPathHead",m_strBasisPathHead);
				AddParam("BasisPathTail",m_strBasisPathTail);
				AddParam("NombrePathRight",m_strNombrePathRight);
				AddParam("NombrePathLeft",m_strNombrePathLeft);
				AddParam("NombrePathSpread",m_strNombrePathSpread);
				AddParam("NombrePathHead",m_strNombrePathHead);
				AddParam("NombrePathTail",m_strNombrePathTail);
				
				strMes="登録";
			}else{
				// The update may renumber the row: GenreID is set from txtGenreID, while the WHERE
				// clause finds the row by the original GID.
				strSql="update mGenre set "
					+"GenreID=:NewGenreID"
					+", GenreName=:GenreName"
					+", GenreFullName=:GenreFullName"
					+", BasisPathRight=:BasisPathRight"
					+", BasisPathLeft=:BasisPathLeft"
					+", BasisPathSpreadA=:BasisPathSpreadA"
					+", BasisPathSpreadB=:BasisPathSpreadB"
					+", BasisPathSpreadC=:BasisPathSpreadC"
					+", BasisPathHead=:BasisPathHead"
					+", BasisPathTail=:BasisPathTail"
					+", NombrePathRight=:NombrePathRight"
					+", NombrePathLeft=:NombrePathLeft"
					+", NombrePathSpread=:NombrePathSpread"
					+", NombrePathHead=:NombrePathHead"
					+", NombrePathTail=:NombrePathTail"
					+" where NewsID=:NewsID "
					+"   and MediaID=:MediaID "
					+"   and GenreID=:GenreID ";
				
				// For example, GID 3 with txtGenreID 7 changes the row's GenreID from 3 to 7 and
				// keeps its NewsID and MediaID.
				AddParam("NewGenreID",Request["txtGenreID"]);
				AddParam("GenreName",m_strGenreName);
				AddParam("GenreFullName",m_strGenreFullName);
				AddParam("BasisPathRight",m_strBasisPathRight);
				AddParam("BasisPathLeft",m_strBasisPathLeft);
				AddParam("BasisPathSpreadA",m_strBasisPathSpreadA);
				AddParam("BasisPathSpreadB",m_strBasisPathSpreadB);
				AddParam("BasisPathSpreadC",m_strBasisPathSpreadC);
				AddParam("BasisPathHead",m_strBasisPathHead);
				AddParam("BasisPathTail",m_strBasisPathTail);
				AddParam("NombrePathRight",m_strNombrePathRight);
				AddParam("NombrePathLeft",m_strNombrePathLeft);
				AddParam("NombrePathSpread",m_strNombrePathSpread);
				AddParam("NombrePathHead",m_strNombrePathHead);
				AddParam("NombrePathTail",m_strNombrePathTail);
				AddParam("NewsID",m_strNewsID);
				AddParam("MediaID",m_strMediaID);
				AddParam("GenreID",m_strGenreID);
			}
			
			//指定面情報の更新
			try{
				m_sqlCmd.CommandText=strSql;
				m_sqlCmd.ExecuteNonQuery();
			}catch(Exception ex){
				// The exception text is HTML-encoded before it is written into the page.
				Response.Write("<body><p><center><b>"
					+"<font color='red'>指定された面名ＩＤで"+strMes+"できません。<br></font>"
					+Server.HtmlEncode(ex.Message)+"</b></center></p></body>");
				// Response.End stops the request, so after a failed statement the lock below is
				// not released and the window stays open.
				Response.End();
			}
			
			//ロック解除
			strSql="update mNewsName "
				+" set LockUser='',LockTime='',LockAddr='' "
				+" where NewsID=:NewsID ";
			
			// The lock is cleared for the whole NewsID. Oracle treats '' as NULL, so the row
			// leaves mLockInfo's LockUser is not null listing.
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.CommandText=strSql;
			AddParam("NewsID",m_strNewsID);
			m_sqlCmd.ExecuteNonQuery();
				
			//親画面へ更新完了の旨を通知
			Response.Write(" <script language='jscript'>window.opener.goBack();window.close();</script>");
			// Ends the response right after the script, so nothing further is rendered into the
			// popup.
			Response.End();
		}

		//パラメタ追加
		private void AddParam(string p_strName, string p_strValue)
		{
			// A null value is bound as DBNull.Value so the parameter still exists under its name.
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
		/// <summary>
		/// Page_Load and Page_Unload run only because InitializeComponent attaches them to Load and
		/// Unload here.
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
