/*
 * Edits six path columns of one mMedia row, selected by the NID and MID request values, in a popup
 * page. Page_Load opens one Oracle connection and command. When ACT is present it writes the
 * posted txt fields to the row, clears the lock columns on mNewsName, and returns a script that
 * refreshes the opener and closes the window. Otherwise it reads the six paths into public fields,
 * and Page_Unload closes the connection.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OracleClient ;


namespace PELMERIO.ASPX.Master.mMedia
{
	/// <summary>
	/// mTrigger ÇÃäTóvÇÃê‡ñæÇ≈Ç∑ÅB
	/// </summary>
	public class mTrigger : System.Web.UI.Page
	{
		private OracleConnection m_sqlConn ;
    /// <summary>
    /// One command reused for every statement; its parameters are cleared before each use.
    /// </summary>
    OracleCommand m_sqlCmd;
    OracleDataReader m_sqlDR; 

    public string m_strNewsID;
    public string m_strMediaID;
    public string m_strNombrePathRight;
    public string m_strNombrePathLeft;
    public string m_strNombrePathSpread;
    public string m_strNombrePathHead;
    public string m_strNombrePathTail;
    public string m_strGuidelinePath;


    private void Page_Load(object sender, System.EventArgs e)
    {
      // ÉfÅ[É^ÉxÅ[ÉXê⁄ë±
      m_sqlConn = new OracleConnection( Constants.IDS_CONNECTION ) ;
      m_sqlCmd = new OracleCommand() ;
      m_sqlCmd.Connection = m_sqlConn ;
      m_sqlConn.Open() ;


      // NID gets no default here. A missing NID or MID binds NULL and matches no row, so nothing
      // is read or updated.
      m_strNewsID = Request["NID"];
      m_strMediaID = Request["MID"];
      string cmdstr;

      string act = Request["ACT"];
      // Any non-null ACT saves, including an empty one.
      if ( act != null )
      {
        // âüÇµÇΩèÍçá
        cmdstr = "update mMedia set "
          + "NombrePathRight = :NombrePathRight, "
          + "NombrePathLeft= :NombrePathLeft, "
          + "NombrePathSpread = :NombrePathSpread, "
          + "NombrePathHead = :NombrePathHead, "
          + "NombrePathTail = :NombrePathTail, "
          + "GuidelinePath=:GuidelinePath" 
          + " where NewsID = :NewsID "
          + " and MediaID = :MediaID ";
        m_sqlCmd.Parameters.Clear();
        // A form field missing from the post binds NULL and clears that column.
        AddParam( "NombrePathRight", Request["txtNombrePathRight"] );
        AddParam( "NombrePathLeft", Request["txtNombrePathLeft"] );
        AddParam( "NombrePathSpread", Request["txtNombrePathSpread"] );
        AddParam( "NombrePathHead", Request["txtNombrePathHead"] );
        AddParam( "NombrePathTail", Request["txtNombrePathTail"] );
        AddParam( "GuidelinePath", Request["txtGuidelinePath"] );
        AddParam( "NewsID", m_strNewsID );
        AddParam( "MediaID", m_strMediaID );
        m_sqlCmd.CommandText = cmdstr;
        m_sqlCmd.ExecuteNonQuery() ;
				
        // Releases the newspaper lock once the paths are saved.
        cmdstr="update mNewsName " 
          +" set LockUser='',LockTime='',LockAddr='' " 
          +" where NewsID=:NewsID " ;
        m_sqlCmd.Parameters.Clear();
        AddParam( "NewsID", m_strNewsID );
        m_sqlCmd.CommandText = cmdstr ;
        m_sqlCmd.ExecuteNonQuery() ;
				
        Response.Write(" <script language='jscript'>window.opener.goBack();window.close();</script>") ;
        Response.End();
      }
      else
      {
        // nvl gives ' ' for NULL paths so the string casts below succeed; Trim then turns the
        // placeholder back into ''.
        cmdstr = "select nvl(NombrePathRight,' ') NombrePathRight, nvl(NombrePathLeft,' ') NombrePathLeft, nvl(NombrePathSpread,' ') NombrePathSpread, nvl(NombrePathHead,' ') NombrePathHead, nvl(NombrePathTail,' ') NombrePathTail, nvl(GuidelinePath,' ') as GuidelinePath from mMedia where NewsID = :NewsID " 
          + " and MediaID = :MediaID ";
				
        m_sqlCmd.Parameters.Clear();
        AddParam( "NewsID", m_strNewsID );
        AddParam( "MediaID", m_strMediaID );
        m_sqlCmd.CommandText = cmdstr;
        m_sqlDR = m_sqlCmd.ExecuteReader();
				
        // If no row matches, the six path fields stay null.
        if (m_sqlDR.Read())
        {
          m_strNombrePathRight = ((string)m_sqlDR["NombrePathRight"]).Trim();
          m_strNombrePathLeft = ((string)m_sqlDR["NombrePathLeft"]).Trim();
          m_strNombrePathSpread = ((string)m_sqlDR["NombrePathSpread"]).Trim();
          m_strNombrePathHead = ((string)m_sqlDR["NombrePathHead"]).Trim();
          m_strNombrePathTail = ((string)m_sqlDR["NombrePathTail"]).Trim();
          m_strGuidelinePath = ((string)m_sqlDR["GuidelinePath"]).Trim();
        }
        
        m_sqlDR.Close();					
      }
    }

    private void AddParam( string p_strName, string p_strValue )
    {
      // The object cast lets ?? choose DBNull.Value for a null string, which sends NULL to the
      // database.
      m_sqlCmd.Parameters.Add( new OracleParameter( p_strName, (object)p_strValue ?? DBNull.Value ) );
    }

    private void Page_Unload(object sender, System.EventArgs e)
    {
      m_sqlConn.Close() ;
    }


		#region Web ÉtÉHÅ[É€ ÉfÉTÉCÉiÇ≈ê∂ê¨Ç≥ÇÍÇΩÉRÅ[Éh 
		override protected void OnInit(EventArgs e)
    {
      //
      // CODEGEN: Ç±ÇÃåƒÇ—èoÇµÇÕÅAASP.NET Web ÉtÉHÅ[É€ ÉfÉUÉCÉiÇ≈ïKóvÇ≈Ç∑ÅB
      //
      InitializeComponent();
      // Runs after InitializeComponent has attached the Load and Unload handlers.
      base.OnInit(e);
    }
		
		/// <summary>
    /// ÉfÉUÉCÉiê›íËÇ…ïKóvÇ»ÉÅÉ\ÉbÉhÇ≈Ç∑ÅB
    /// Ç±ÇÃÉÅÉ\ÉbÉhÇÃì‡óeÇÇ∆ï“èWÇÇ∑ÇÈ
    /// ÉRÅ[ÉhÅEÉGÉfÉBÉ^Ç≈èCê≥ÇµÇ»Ç¢Ç≈Ç≠ÇæÇ≥Ç¢ÅB
    /// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Unload += new System.EventHandler(this.Page_Unload);

		}
		#endregion
	}
}
