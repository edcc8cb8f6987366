/*
 * Loads what the page shows for one newspaper. Page_Load opens an Oracle connection held in
 * m_sqlConn for the request and reads the search values. It looks up the paper's name and date
 * label in mNewsName and, only when that row exists, fills m_dtMedia with the paper's mMedia rows
 * ordered by MediaID. Page_Unload closes the connection, so all work on m_sqlCmd has to finish
 * inside Page_Load.
 */
using System;
using System.Data;
using System.Data.OracleClient;

namespace PELMERIO
{
	public class BasisFindL : System.Web.UI.Page
	{
		//SQLサーバとの接続変数
		private OracleConnection m_sqlConn;
		private OracleCommand m_sqlCmd;
		private OracleDataReader m_sqlDR;

		public string m_strNewsID;          // 紙ID
		public string m_strNewsName;        //  紙名
		public string m_strMediaID;         // 媒体ID
		public string m_strRegionID;        // 地域ID
		public string m_strDateType;        // 発行日種別
		public string m_strDateBegin;       // 検索対象発行日範囲開始
		public string m_strDateEnd;         // 検索対象発行日範囲終了
		public string m_strDateName;
		public DataTable m_dtMedia;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// ユーザ業務処理

			m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection=m_sqlConn;
			m_sqlConn.Open();



			m_strNewsID=Request["NewsID"];
			m_strMediaID=Request["MediaID"];
			m_strRegionID=Request["RegionID"];
			m_strDateType=Request["DateType"];
			m_strDateBegin=Request["DateBegin"];
			m_strDateEnd= Request["DateEnd"];
			// A missing or blank date type becomes "3"; the other search values stay null when
			// absent.
			if (m_strDateType == null || m_strDateType.Trim() == "")
				m_strDateType="3";

			//mNewsName読込

			string strSQLMain = "select nvl(NewsName,' ') as NewsName," +
				"nvl(DateType,' ') as DateType from mNewsName " +
				" where NewsID=:NewsID ";
			m_sqlCmd.CommandText = strSQLMain;
			m_sqlCmd.Parameters.Clear();
			// A missing NewsID is bound as DBNull.Value, and because NewsID = NULL matches no row,
			// the error branch below is taken.
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsID", (object)m_strNewsID ?? DBNull.Value));
			m_sqlDR = m_sqlCmd.ExecuteReader();
			// With no row, the message is left in Session, and m_strNewsName, m_strDateName and
			// m_dtMedia stay null.
			if (!m_sqlDR.Read())
			{
				m_sqlDR.Close();
				Session["ErrorMessage"]="紙名情報を取得できませんでした｡";
			}
			else
			{
				// nvl in the query turns NULL columns into a single space, so these casts never
				// meet DBNull.
				m_strNewsName = (string)m_sqlDR["NewsName"];
				// Only exactly "02" selects the first label; any other value, including the space
				// from nvl, selects the second.
				if ((string)m_sqlDR["DateType"]=="02")
					m_strDateName="組日";
				else
					m_strDateName="発行日";
				m_sqlDR.Close();

				// mMedia読込
				strSQLMain = "select MediaID,MediaName"
					+ " from mMedia "
					+ " where NewsID=:NewsID "
					+ " order by MediaID ";

				// The adapter builds its own connection from the connection string instead of
				// reusing m_sqlConn, and Fill opens and closes that connection itself.
				OracleDataAdapter sqlDA = new OracleDataAdapter(strSQLMain, Constants.IDS_CONNECTION);
				sqlDA.SelectCommand.Parameters.Add(new OracleParameter("NewsID", (object)m_strNewsID ?? DBNull.Value));
				m_dtMedia = new DataTable();
				sqlDA.Fill(m_dtMedia);
			}
		}

		private void Page_Unload(object sender, System.EventArgs e)
		{
			//----------------------------------
			// SQLサーバとの切断処理
			//----------------------------------
			m_sqlConn.Close();
		}


		//-<EVENT NAME="WEBAPP.INITIALIZECOMPONENT-EVENTS">
		#region Web フォーム デザイナで生成されたコード
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN : この呼び出しは ASP.NET Web フォーム デザイナで必要です。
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
