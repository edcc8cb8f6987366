/*
 * Prepares the color list of one news record. It loads the news name, the next free color ID, and
 * a reader over that record's colors with the C, M, Y and K plane flags given as 'true' or 'false'
 * text. An empty NID falls back to the default news ID, and the reader stays usable until
 * Page_Unload closes the connection.
 */
using System;
using System.Data.OracleClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PELMERIO.ASPX.Master.mColor
{
	/// <summary>
	/// mColor の概要の説明です。
	/// </summary>
	public class mColor : System.Web.UI.Page
	{
		private OracleConnection			m_sqlConn;
		private OracleCommand				m_sqlCmd;
		public OracleDataReader				m_sqlDR;
		public String						m_strNewsID;
		public String						m_strNewsName;
		public int						    m_nNewColorID;

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn			= new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd			= new OracleCommand();
			m_sqlCmd.Connection	= m_sqlConn;
			m_sqlConn.Open();
			m_strNewsID			= Request["NID"];
			if(m_strNewsID == null || m_strNewsID.Trim()=="") m_strNewsID = Constants.IDS_NEWSID;
			m_sqlCmd.CommandText="select nvl(NewsName, ' ') from mNewsName where NewsID=:NewsID";
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(Param("NewsID", m_strNewsID));
			m_strNewsName		=(String)m_sqlCmd.ExecuteScalar();

			// The next ID is the highest ColorID for this news record plus one: IDs 1, 2 and 5
			// give 6, and no colors give 1.
			m_sqlCmd.CommandText = "select nvl(max(ColorID),0) + 1 "
				+" from mColor "
				+" where NewsID=:NewsID"
				+" ";
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(Param("NewsID", m_strNewsID));
			// ExecuteScalar returns an Oracle number, so Convert.ToInt32 is used rather than a
			// cast.
			m_nNewColorID		= Convert.ToInt32(m_sqlCmd.ExecuteScalar());
			
			// A plane flag reads 'true' only when its column holds '1'; null and any other value
			// give 'false'.
			m_sqlCmd.CommandText=
				"select nvl(ColorID,' ') ColorID"
				+",nvl(ColorName,' ') ColorName"
				+",decode(nvl(PlaneC,'0'),'1','true','false') PlaneC"
				+",decode(nvl(PlaneM,'0'),'1','true','false') PlaneM"
				+",decode(nvl(PlaneY,'0'),'1','true','false') PlaneY"
				+",decode(nvl(PlaneK,'0'),'1','true','false') PlaneK"
				+" from mColor "
				+" where NewsID=:NewsID"
				+" order by ColorID " ;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(Param("NewsID", m_strNewsID));
			m_sqlDR 				=m_sqlCmd.ExecuteReader();
		}

		private static OracleParameter Param(string p_strName, string p_strValue)
		{
			OracleParameter prm = new OracleParameter(p_strName, OracleType.Char);
			if(p_strValue == null) prm.Value = DBNull.Value;
			else prm.Value = p_strValue;
			return prm;
		}

		private void Page_Unload(object sender, System.EventArgs e)
		{
			// Closing here ends m_sqlDR, so the color rows must be read before unload.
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
