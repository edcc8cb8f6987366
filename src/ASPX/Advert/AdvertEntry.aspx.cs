/*
 * Saves the adverts of one page in a single transaction and then closes the window. The page key
 * and style come from the query string; UD holds the bottom advert as comma-separated fields, and
 * each LD value holds one inner advert. Page_Load deletes every tAdvert row of the page,
 * re-inserts the bottom advert when UD's first field is 1, and copies it to the next page for
 * spread styles A and C on even pages. It then inserts each flagged inner advert, clears the page
 * lock and commits, and a script calls OnBack(false) on the opener.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OracleClient;
using System.Data.Sql;

namespace PELMERIO.ASPX.Advert
{
	/// <summary>
	/// AdvertEntry の概要の説明です。
	/// </summary>
	public class AdvertEntry : System.Web.UI.Page
	{
		/// <summary>
		/// Opened in Page_Load and closed in Page_Unload; every statement runs on this one command
		/// inside the same transaction.
		/// </summary>
		private OracleConnection	m_sqlConn;
		private OracleCommand		m_sqlCmd;

		public string				m_strNewsID;
		public string				m_strMediaID;
		public string				m_strRegionID;
		public string				m_strNewsDate;
		public string				m_strSectionID;
		public string				m_strEditionID;
		public string				m_strPageID;
		public string				m_strDateType;
		public string				m_strDateBegin;
		public string				m_strDateEnd;	
		public string				m_strStyleID;
		public string				m_strGenreID;
	
		#region Web フォーム デザイナで生成されたコード 

		/// <summary>
		/// Adds to m_sqlCmd's current parameter list, so each statement clears that list first;
		/// null becomes DBNull.Value.
		/// </summary>
		private void AddParam(string strName, string strValue)
		{
			m_sqlCmd.Parameters.AddWithValue(strName, (object)strValue ?? DBNull.Value);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd  = new OracleCommand();
            m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			m_strNewsID			= Request["NID"];
			m_strMediaID		= Request["MID"];
			m_strRegionID		= Request["RID"];
			m_strNewsDate		= Request["NDT"];
			m_strSectionID		= Request["SID"];
			m_strEditionID		= Request["EID"];
			m_strPageID			= Request["PID"];
			m_strDateType		= Request["DTP"];
			m_strDateBegin		= Request["DTB"];
			m_strDateEnd		= Request["DTE"];		
			m_strStyleID		= Request["STL"];
			m_strGenreID		= Request["GID"];

			// UD is split without a null check, so it must be present, and when its first field is
			// 1 it needs at least six fields. LD may be absent or given several times.
			string	strUserData	= Request["UD"];
			string[]	strLocateData	= Request.QueryString.GetValues("LD");

			string	strSQL				= "";

			string[] strColumn  = strUserData.Split(',');

			//削除から登録までを一つのトランザクションにする（途中で失敗すれば接続を閉じるときにロールバック）
			m_sqlCmd.Transaction = m_sqlConn.BeginTransaction();

				// Removes every advert of this page, inner and bottom alike, so the inserts below
				// replace the page's whole set.
				strSQL = "delete from tAdvert " + 
						 " where NewsID=:NID " +
						 " and MediaID=:MID " +
						 " and RegionID=:RID " +
						 " and NewsDate=:NDT " +
						 " and SectionID=:SID " +
						 " and EditionID=:EID " +
						 " and PageID=:PID " +
						 "";
				m_sqlCmd.CommandText = strSQL;
				m_sqlCmd.Parameters.Clear();
				AddParam("NID", m_strNewsID);
				AddParam("MID", m_strMediaID);
				AddParam("RID", m_strRegionID);
				AddParam("NDT", m_strNewsDate);
				AddParam("SID", m_strSectionID);
				AddParam("EID", m_strEditionID);
				AddParam("PID", m_strPageID);
				m_sqlCmd.ExecuteNonQuery();

				// A first field of 1 keeps a bottom advert. Fields 1 to 5 fill the five columns
				// after AdvertType and GenreID comes last; with no column list, the insert depends
				// on tAdvert's column order.
				if(strColumn[0] == "1")
				{
					strSQL = "insert into tAdvert " +
						 " values ( :NID" +
						 ",:MID" +
						 ",:RID" +
						 ",:NDT" +
						 ",:SID" +
						 ",:EID" +
						 ",:PID" +
						 ",'" + Constants.IDS_ADVERTTYPE_BOTTOM + "'" +
						 ",:C1" +
						 ",:C2" +
						 ",:C3" +
						 ",:C4" +
						 ",:C5" +
						 ", :GID " + 
						 "	) ";
					m_sqlCmd.CommandText = strSQL;
					m_sqlCmd.Parameters.Clear();
					AddParam("NID", m_strNewsID);
					AddParam("MID", m_strMediaID);
					AddParam("RID", m_strRegionID);
					AddParam("NDT", m_strNewsDate);
					AddParam("SID", m_strSectionID);
					AddParam("EID", m_strEditionID);
					AddParam("PID", m_strPageID);
					AddParam("C1", strColumn[1]);
					AddParam("C2", strColumn[2]);
					AddParam("C3", strColumn[3]);
					AddParam("C4", strColumn[4]);
					AddParam("C5", strColumn[5]);
					AddParam("GID", m_strGenreID);
					m_sqlCmd.ExecuteNonQuery();
				}

				string		strPageID	= "";

				// For spread styles A and C, an even page's bottom advert is copied to the next
				// page, padded to two digits: PID 04 gives 05. Only that page's bottom-type row is
				// deleted first, so its inner adverts stay.
				if(m_strStyleID == Constants.IDN_STYLECODE_SPREAD_A ||
				   m_strStyleID == Constants.IDN_STYLECODE_SPREAD_C)
				{
					if(System.Convert.ToInt16(m_strPageID) % 2 == 0)
					{
						strPageID = (System.Convert.ToInt16(m_strPageID) + 1).ToString("00");
						strSQL = "delete from tAdvert " + 
							 " where NewsID=:NID " +
							 " and MediaID=:MID " +
							 " and RegionID=:RID " +
							 " and NewsDate=:NDT " +
							 " and SectionID=:SID " +
							 " and EditionID=:EID " +
							 " and PageID=:PID " +
							 " and AdvertType='" + Constants.IDS_ADVERTTYPE_BOTTOM + "' " +
							 "";
						m_sqlCmd.CommandText = strSQL;
						m_sqlCmd.Parameters.Clear();
						AddParam("NID", m_strNewsID);
						AddParam("MID", m_strMediaID);
						AddParam("RID", m_strRegionID);
						AddParam("NDT", m_strNewsDate);
						AddParam("SID", m_strSectionID);
						AddParam("EID", m_strEditionID);
						AddParam("PID", strPageID);
						m_sqlCmd.ExecuteNonQuery();

						if(strColumn[0] == "1")
						{
							strSQL = "insert into tAdvert " +
								" values ( :NID" +
								",:MID" +
								",:RID" +
								",:NDT" +
								",:SID" +
								",:EID" +
								",:PID" +
								",'" + Constants.IDS_ADVERTTYPE_BOTTOM + "'" +
								",:C1" +
								",:C2" +
								",:C3" +
								",:C4" +
								",:C5" +
								", :GID " + 
								"	) ";
							m_sqlCmd.CommandText = strSQL;
							m_sqlCmd.Parameters.Clear();
							AddParam("NID", m_strNewsID);
							AddParam("MID", m_strMediaID);
							AddParam("RID", m_strRegionID);
							AddParam("NDT", m_strNewsDate);
							AddParam("SID", m_strSectionID);
							AddParam("EID", m_strEditionID);
							AddParam("PID", strPageID);
							AddParam("C1", strColumn[1]);
							AddParam("C2", strColumn[2]);
							AddParam("C3", strColumn[3]);
							AddParam("C4", strColumn[4]);
							AddParam("C5", strColumn[5]);
							AddParam("GID", m_strGenreID);
							m_sqlCmd.ExecuteNonQuery();
						}

					}
				}

			int		nCountLD;
			// GetValues returns null when LD is absent, which gives zero iterations.
			nCountLD	= (strLocateData == null) ? 0 : strLocateData.Length;
			for(int i=0;i<nCountLD;i++)
			{
				string		strLD;
				strLD		= strLocateData[i];
				strColumn	= strLD.Split(',');
				// Each LD value splits into a flag and three fields bound to LocateID, ColorID and
				// FileName. Only a flag of 1 is inserted, as an inner-type advert on this page
				// alone, and the columns this insert does not list are left unset by it.
				if(strColumn[0] == "1")
				{
					strSQL = "insert into tAdvert " + 
							 " (NewsID,MediaID,RegionID,NewsDate,SectionID,EditionID,PageID,AdvertType,LocateID,ColorID,FileName , GenreID ) " + 
							 " values ( :NID" +
							 ",:MID" +
							 ",:RID" +
							 ",:NDT" +
							 ",:SID" +
							 ",:EID" +
							 ",:PID" +
							 ",'" + Constants.IDS_ADVERTTYPE_INNER + "'" +
							 ",:C1" +
							 ",:C2" +
							 ", :C3" +
							 ",:GID" +
							 "	) ";
					m_sqlCmd.CommandText = strSQL;
					m_sqlCmd.Parameters.Clear();
					AddParam("NID", m_strNewsID);
					AddParam("MID", m_strMediaID);
					AddParam("RID", m_strRegionID);
					AddParam("NDT", m_strNewsDate);
					AddParam("SID", m_strSectionID);
					AddParam("EID", m_strEditionID);
					AddParam("PID", m_strPageID);
					AddParam("C1", strColumn[1]);
					AddParam("C2", strColumn[2]);
					AddParam("C3", strColumn[3]);
					AddParam("GID", m_strGenreID);
					m_sqlCmd.ExecuteNonQuery();
				}
			}


			// Clears the page's lock columns; RegionID is not in the filter, so the page's row in
			// every region is unlocked.
			strSQL = "update tPages set" +
				 "  LockUser=''" +
				 ", LockTime=''" +
				 ", LockAddr=''" +
				 " where NewsID=:NID " +
				 " and MediaID=:MID " +
				 " and NewsDate=:NDT " +
				 " and SectionID=:SID " +
				 " and EditionID=:EID " +
				 " and PageID=:PID " +
				 "";
			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.Parameters.Clear();
			AddParam("NID", m_strNewsID);
			AddParam("MID", m_strMediaID);
			AddParam("NDT", m_strNewsDate);
			AddParam("SID", m_strSectionID);
			AddParam("EID", m_strEditionID);
			AddParam("PID", m_strPageID);
			m_sqlCmd.ExecuteNonQuery();
			m_sqlCmd.Transaction.Commit();



			// Runs only after the commit; Response.End stops the rest of the page output.
			Response.Write("<script language='jscript'>window.opener.OnBack(false);window.close();</script>");
			Response.End();
		}

		private void Page_Unload(object sender, System.EventArgs e)
		{
			m_sqlConn.Close();
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: この呼び出しは ASP.NET Web フォーム デザイナで必要です。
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
