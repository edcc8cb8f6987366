/*
 * Edits one single-color row in mColor, keyed by NewsID and ColorID, in a popup window. With no
 * ACT parameter, Page_Load reads the news name and the color row into public fields for display.
 * With ACT it saves or deletes the row, clears the news lock in mNewsName, and writes a script
 * that calls goBack on the opener and closes the window. One connection and command, opened at the
 * start of Page_Load, serve every query in turn, and Page_Unload closes the connection.
 */
namespace PELMERIO.ASPX.Master.mColor
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OracleClient;
	using PELMERIO.ASPX;
	
	public class mColorEdit : System.Web.UI.Page
	{
		private OracleConnection	m_sqlConn;
		private OracleCommand		m_sqlCmd;
		private OracleDataReader	m_sqlDR;
		
		//新聞ＩＤ＆新聞名宣言
		public string m_strNewsID;
		public string m_strNewsName;
		
		//単色ＩＤ＆単色名&CMYK使用宣言
		public string	m_strColorID;
		public string	m_strColorName;
		public bool		m_bPlaneC;
		public bool		m_bPlaneM;
		public bool		m_bPlaneY;
		public bool		m_bPlaneK;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			//ＤＢ接続の設定
			m_sqlConn=new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd=new OracleCommand();
			m_sqlCmd.Connection=m_sqlConn;
			m_sqlConn.Open();
			
			//URLパラメタ取得
			//新聞ＩＤ取得＆単色ＩＤ取得
			m_strNewsID=Request["NID"];
			// A missing or blank NID falls back to Constants.IDS_NEWSID. CID has no fallback, so a
			// missing CID binds as DBNull and matches no row.
			if((m_strNewsID==null)||(m_strNewsID.Trim()==""))
				m_strNewsID=Constants.IDS_NEWSID;
			
			m_strColorID=Request["CID"];
			
			//Actionパラメタ取得
			string strSql;
			string strMode=Request["ACT"];
			// Any non-null ACT takes the save path: ENT upserts and DEL deletes. Any other value
			// changes no color row but still releases the lock and closes the window.
			if(strMode!=null){
				if(strMode=="ENT"){
					m_strColorName=Request["txtColorName"];
					
					// An unchecked box is not posted, so its value is null and is stored as "0"
					// below; a checked box stores whatever value the form sends.
					string strPC=Request["chkPlaneC"];
					string strPM=Request["chkPlaneM"];
					string strPY=Request["chkPlaneY"];
					string strPK=Request["chkPlaneK"];
					
					
					//データは無いか確認
					m_sqlCmd.Parameters.Clear();
					m_sqlCmd.CommandText="select count(ColorID) from mColor "
						+" where NewsID=:NewsID "
						+" and ColorID=:ColorID ";
					AddParam("NewsID",m_strNewsID);
					AddParam("ColorID",m_strColorID);
					// The count picks the statement: 0 means no row exists yet for this NewsID and
					// ColorID and one is inserted, while any higher count updates the existing
					// row.
					int nCount=System.Convert.ToInt32(m_sqlCmd.ExecuteScalar());
					
					if(nCount==0){
						//データ挿入
						m_sqlCmd.Parameters.Clear();
						m_sqlCmd.CommandText="insert into mColor "
							+" (NewsID,ColorID,ColorName,PlaneC,PlaneM,PlaneY,PlaneK ) "
							+" values ( :NewsID,"
							+":ColorID,:ColorName,"
							+":PlaneC,"
							+":PlaneM,"
							+":PlaneY,"
							+":PlaneK )";
						AddParam("NewsID",m_strNewsID);
						AddParam("ColorID",m_strColorID);
						AddParam("ColorName",m_strColorName);
						AddParam("PlaneC",(strPC==null)?"0":strPC);
						AddParam("PlaneM",(strPM==null)?"0":strPM);
						AddParam("PlaneY",(strPY==null)?"0":strPY);
						AddParam("PlaneK",(strPK==null)?"0":strPK);
						m_sqlCmd.ExecuteNonQuery();
					}else{
						//データ更新
						m_sqlCmd.Parameters.Clear();
						m_sqlCmd.CommandText="update mColor set ColorName=:ColorName"
							+",PlaneC=:PlaneC"
							+",PlaneM=:PlaneM"
							+",PlaneY=:PlaneY"
							+",PlaneK=:PlaneK"
							+" where NewsID=:NewsID "
							+" and ColorID=:ColorID ";
						AddParam("ColorName",m_strColorName);
						AddParam("PlaneC",(strPC==null)?"0":strPC);
						AddParam("PlaneM",(strPM==null)?"0":strPM);
						AddParam("PlaneY",(strPY==null)?"0":strPY);
						AddParam("PlaneK",(strPK==null)?"0":strPK);
						AddParam("NewsID",m_strNewsID);
						AddParam("ColorID",m_strColorID);
						m_sqlCmd.ExecuteNonQuery();
					}
				}else if(strMode=="DEL"){
					//削除
					m_sqlCmd.Parameters.Clear();
					m_sqlCmd.CommandText="delete from mColor "
						+" where NewsID=:NewsID "
						+" and ColorID=:ColorID ";
					AddParam("NewsID",m_strNewsID);
					AddParam("ColorID",m_strColorID);
					m_sqlCmd.ExecuteNonQuery();
				}
				
				//ロック解除
				strSql="update mNewsName "
					+" set LockUser='',LockTime='',LockAddr='' "
					+" where NewsID=:NewsID ";
				
				// The lock is cleared for the whole NewsID, not per color. Oracle treats '' as
				// NULL, so LockUser becomes null and the row leaves the LockUser is not null
				// listing in mLockInfo.
				m_sqlCmd.Parameters.Clear();
				m_sqlCmd.CommandText=strSql;
				AddParam("NewsID",m_strNewsID);
				m_sqlCmd.ExecuteNonQuery();
					
				//親画面へ更新完了の旨を通知
				Response.Write(" <script language='jscript'>window.opener.goBack();window.close();</script>");
				// Response.End stops the request here, so the display branch never runs after a
				// save or delete.
				Response.End();
			}else{
				//新聞名称を獲得
				m_sqlCmd.Parameters.Clear();
				m_sqlCmd.CommandText="select nvl(NewsName,' ') from mNewsName "
									+"where NewsID=:NewsID ";
				AddParam("NewsID",m_strNewsID);
				m_strNewsName=(string)m_sqlCmd.ExecuteScalar();
				
				//指定単色情報を獲得
				m_sqlCmd.Parameters.Clear();
				// decode turns '1' into 'true' and null or any other value into 'false', so
				// bool.Parse always gets a valid literal; for example, PlaneC '1' gives true and a
				// null PlaneK gives false.
				m_sqlCmd.CommandText="select nvl(ColorID,' ') ColorID,"
									+" nvl(ColorName,' ') ColorName,"
									+" decode(nvl(PlaneC,'0'),'1','true','false') PlaneC,"
									+" decode(nvl(PlaneM,'0'),'1','true','false') PlaneM,"
									+" decode(nvl(PlaneY,'0'),'1','true','false') PlaneY,"
									+" decode(nvl(PlaneK,'0'),'1','true','false') PlaneK "
									+" from mColor "
									+" where NewsID=:NewsID "
									+" and ColorID=:ColorID ";
				AddParam("NewsID",m_strNewsID);
				AddParam("ColorID",m_strColorID);
				m_sqlDR=m_sqlCmd.ExecuteReader();
				if(m_sqlDR.Read()){
					m_strColorID=((string)m_sqlDR["ColorID"]).Trim();
					m_strColorName=((string)m_sqlDR["ColorName"]).Trim();
					m_bPlaneC=bool.Parse((string)m_sqlDR["PlaneC"]);
					m_bPlaneM=bool.Parse((string)m_sqlDR["PlaneM"]);
					m_bPlaneY=bool.Parse((string)m_sqlDR["PlaneY"]);
					m_bPlaneK=bool.Parse((string)m_sqlDR["PlaneK"]);
				}else{
					// With no matching row the form opens blank, while m_strColorID keeps the CID
					// from the request.
					m_strColorName="";
					m_bPlaneC=false;
					m_bPlaneM=false;
					m_bPlaneY=false;
					m_bPlaneK=false;
				}
				m_sqlDR.Close();
			}
			
			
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
