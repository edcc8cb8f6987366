/*
 * Builds the media choice list for one newspaper. Page_Load looks up the paper's name by NewsID.
 * If no row is found, it stores an error message in the session and leaves m_lstMedia null.
 * Otherwise it loads the media that have at least one region row and renders them as HTML option
 * elements. The connection opened in Page_Load is closed in Page_Unload.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OracleClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PELMERIO.ASPX.Duplicate
{
	/// <summary>
	/// DuplicateListL の概要の説明です｡
	/// </summary>
	public class DuplicateListL : System.Web.UI.Page
	{
		private OracleConnection m_sqlConn;
		private OracleCommand m_sqlCmd;
		private OracleDataReader m_sqlDR;

		public string m_strNewsID;
		public string m_strMediaID;
		public string m_strRegionID;
		public string m_strNewsName;

		/// <summary>
		/// Holds the rendered option elements. It starts null and is only appended to when the name
		/// lookup succeeds.
		/// </summary>
		public string m_lstMedia;

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection(
				Constants.IDS_CONNECTION);
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;

			m_sqlConn.Open();
			m_strNewsID = Request["NewsID"];
			m_strMediaID = Request["MediaID"];
			m_strRegionID = Request["RegionID"];

			string strSQL;

			//紙名情報を取得
			strSQL =
				"select nvl(NewsName,' ') NewsName from mNewsName "+
				" where NewsID=:NewsID ";
			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.Parameters.Clear();
			// A missing NewsID is bound as DBNull. An equality test against NULL matches no row in
			// SQL, so the error branch is taken.
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsID", (object)m_strNewsID ?? DBNull.Value));
			m_sqlDR = m_sqlCmd.ExecuteReader();
			if(!m_sqlDR.Read())
			{
				// The reader is closed on both branches before any further query runs on this
				// connection.
				m_sqlDR.Close();
				Session["ErrorMessage"] = "紙名情報を取得できませんでした｡";
			}
			else
			{
				m_strNewsName = (string)m_sqlDR["NewsName"];
				m_sqlDR.Close();

				// The join with MREGION gives one row per region, so distinct reduces it to one
				// row per media. Rows are ordered by ListOrder, then MediaID.
				strSQL =
                    "select distinct A.MediaID as MediaID, A.MediaName as MediaName, A.ListOrder as ListOrder "+
					" from mMedia A, MREGION B "+
					" where A.NEWSID = B.NEWSID "+
					"   AND A.MEDIAID = B.MEDIAID "+
					"   AND A.NewsID=:NewsID "+
					" order by A.ListOrder, A.MediaID ";

				OracleDataAdapter orclda = new OracleDataAdapter(strSQL, Constants.IDS_CONNECTION);
				orclda.SelectCommand.Parameters.Add(new OracleParameter("NewsID", (object)m_strNewsID ?? DBNull.Value));
				DataTable dt = new DataTable();
				orclda.Fill(dt);

				foreach(DataRow dr in dt.Rows)
				{
					// Concatenating onto null treats it as empty, so the first option needs no
					// special case. The media name is HTML-encoded, and each option ends with a
					// carriage return.
					m_lstMedia = m_lstMedia+"<option value="+dr["MediaID"]+" >"+
						HttpUtility.HtmlEncode(dr["MediaName"].ToString())+"</option>\r";
				}
			}
		}

		private void Page_Unload(object sender, System.EventArgs e)
		{
			m_sqlConn.Close();
		}

		#region Web フォーム デザイナで生成されたコード 
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: この呼び出しは ASP.NET Web フォーム デザイナで必要です。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// デザイナ サポートに必要なメソッドです｡
		/// コード エディタで変更しないでください｡
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Unload += new System.EventHandler(this.Page_Unload);
		}
		#endregion
	}
}
