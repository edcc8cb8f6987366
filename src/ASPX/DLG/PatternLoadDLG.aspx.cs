/*
 * Opens a connection on load and keeps NewsID and MediaID from the query string. LoadData then
 * returns a reader over that pair's pattern names in ViewOrder. The reader runs on m_sqlConn,
 * which Page_Unload closes, so it has to be consumed before the page unloads.
 */
using System;
using System.Data.OracleClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PELMERIO.ASPX.DLG
{
	/// <summary>
	/// PatternLoadDLG の概要の説明です。
	/// </summary>
	public class PatternLoadDLG : System.Web.UI.Page
	{
		private OracleConnection			m_sqlConn;
		private OracleCommand				m_sqlCmd;
		private OracleDataReader			m_sqlDR;
		private string						m_strNewsID;
		private string						m_strMediaID;

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn				= new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd				= new OracleCommand();
			m_sqlCmd.Connection		= m_sqlConn;
			m_sqlConn.Open();
			m_strNewsID=Request["NewsID"];
			m_strMediaID=Request["MediaID"];
		}

		public OracleDataReader LoadData()
		{
			//*** パターン名を配列に格納 ***//
			m_sqlCmd.CommandText	 = "select rtrim(nvl(PatternName, ' ')) PatternName "
				+" from mPatternName "
				+" where NewsID = :NewsID"
				+"  and MediaID = :MediaID"
				+"  order by ViewOrder ";
			// Clearing first keeps parameters from an earlier call off the command.
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(Param("NewsID", m_strNewsID));
			m_sqlCmd.Parameters.Add(Param("MediaID", m_strMediaID));
			m_sqlDR					=m_sqlCmd.ExecuteReader();
			return m_sqlDR;
		}

		private static OracleParameter Param(string p_strName, string p_strValue)
		{
			// Binds the value as Char. A missing request value becomes DBNull, and an equality
			// test against null matches no rows.
			OracleParameter prm = new OracleParameter(p_strName, OracleType.Char);
			if(p_strValue == null) prm.Value = DBNull.Value;
			else prm.Value = p_strValue;
			return prm;
		}

		private void Page_Unload(object sender, System.EventArgs e)
		{
			// Closing the connection here also ends any reader returned by LoadData.
			m_sqlConn.Close();
		}

		#region Web フォーム デザイナで生成されたコード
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
