/*
 * Loads header data for the left listing pane of one edition. It reads paper, media, date range,
 * date, section and edition from the query string. It then reads the media name, the schedule's
 * series and fixed flag, and the EDI batch directory setting. One Oracle connection is opened in
 * Page_Load and closed in Page_Unload, and every query runs through one shared command whose
 * parameters are cleared before each query.
 */
using System;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace PELMERIO
{
    //
    // 一覧画面(左)
    //
    public class OutputListL : System.Web.UI.Page
    {
        OracleConnection m_sqlConn;
        OracleCommand m_sqlCmd;
        OracleDataReader m_sqlDR;

        public string m_strNewsID;
        public string m_strNewsName;
        public string m_strMediaID;
        public string m_strMediaName;
        public string m_strDateType;
        public string m_strDateBegin;
        public string m_strDateEnd;
        public string m_strNewsDate;
        /// <summary>
        /// NewsDate from the request is taken as the edit date, and m_dtNewsDate is the following
        /// day.
        /// </summary>
        public DateTime m_dtEditDate;
        public DateTime m_dtNewsDate;
        public string m_strSeriesID;
        public string m_strSectionID;
        public string m_strEditionID;
        public string m_strAction;
        /// <summary>
        /// True only when tSchedule.FixedID is '1'.
        /// </summary>
        public bool m_bFixedID;
        public string m_strEdiBatch;

        #region "フォームイベント"
        private void Page_Load(object sender, System.EventArgs e)
        {


            //
            // データベース初期化
            // 
            m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION);
            m_sqlCmd = new OracleCommand();
            m_sqlCmd.Connection = m_sqlConn;

            //
            // データベースを開く
            // 
            m_sqlConn.Open();

            //
            // パラメータ取得
            // 
            m_strNewsID = Request["NewsID"];
            m_strMediaID = Request["MediaID"];
            m_strDateType = Request["DateType"];
            m_strDateBegin = Request["DateBegin"];
            m_strDateEnd = Request["DateEnd"];
            m_strNewsDate = Request["NewsDate"];
            // Convert.ToDateTime throws on a malformed NewsDate, and a missing NewsDate gives
            // DateTime.MinValue.
            m_dtEditDate = Convert.ToDateTime(m_strNewsDate);
            m_dtNewsDate = m_dtEditDate.AddDays(1);
            m_strSectionID = Request["SectionID"];
            m_strEditionID = Request["EditionID"];
            m_strAction = Request["Action"];

            //
            // 媒体名称等を取得
            // 
            string strSQL = ""
                + "select nvl(MediaName,' '),MediaID from mMedia "
                + " where NewsID=:NewsID "
                + " and MediaID=:MediaID ";
            m_sqlCmd.Parameters.Clear();
            SetParameter("NewsID", m_strNewsID);
            SetParameter("MediaID", m_strMediaID);
            m_sqlCmd.CommandText = strSQL;
            // ExecuteScalar returns only the first column, so the selected MediaID is not read. A
            // missing mMedia row leaves the name null, and a null name comes back as one space,
            // untrimmed.
            m_strMediaName = (string)m_sqlCmd.ExecuteScalar();
            // decode maps FixedID '1' to the text true and anything else, null included via nvl,
            // to false, so Boolean.Parse below gets a parsable string.
            strSQL = ""
                + "select nvl(SeriesID,'') as SeriesID, "
                + "  decode(nvl(FixedID,'0'),'1','true','false') as FixedID "
                + " from tSchedule "
                + " where NewsID=:NewsID "
                + " and MediaID=:MediaID "
                + " and NewsDate=:NewsDate "
                + " and SectionID=:SectionID "
                + " and EditionID=:EditionID ";
            m_sqlCmd.Parameters.Clear();
            SetParameter("NewsID", m_strNewsID);
            SetParameter("MediaID", m_strMediaID);
            SetParameter("NewsDate", m_strNewsDate);
            SetParameter("SectionID", m_strSectionID);
            SetParameter("EditionID", m_strEditionID);
            m_sqlCmd.CommandText = strSQL;
            m_sqlDR = m_sqlCmd.ExecuteReader();
            // With no schedule row, m_strSeriesID stays null and m_bFixedID stays false.
            if (m_sqlDR.Read())
            {
                m_strSeriesID = m_sqlDR["SeriesID"].ToString();
                m_bFixedID = Boolean.Parse((string)m_sqlDR["FixedID"]);
            }
            m_sqlDR.Close();

            //
            // EDIバッチファイル作成ディレクトリ
            //
            m_sqlCmd.Parameters.Clear();
            m_sqlCmd.CommandText = ""
                + "select nvl(ValueString,' ') as ValueString from mSystemInfo "
                + " where SectionName='SDIGIInfo' and EntryName='EdiBatch'";
            // nvl and Trim turn a null setting into an empty string; a missing row makes
            // ExecuteScalar return null, and Trim then throws.
            m_strEdiBatch = ((string)m_sqlCmd.ExecuteScalar()).Trim();
        }
        #endregion

        /// <summary>
        /// バインド変数を追加します
        /// </summary>
        /// <param name="p_strName"></param>
        /// <param name="p_strValue"></param>
        private void SetParameter(string p_strName, string p_strValue)
        {
            // Binds the value as Char, or as DBNull when null; callers clear Parameters before the
            // first call for each query.
            OracleParameter prmValue = m_sqlCmd.Parameters.Add(p_strName, OracleType.Char);
            prmValue.Value = (p_strValue == null) ? (object)DBNull.Value : p_strValue;
        }

        private void Page_Unload(object sender, System.EventArgs e)
        {
            // Closes the single connection opened in Page_Load; InitializeComponent wires this
            // handler to Unload.
            m_sqlConn.Close();
        }

        #region 自動生成コード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。 
        /// このメソッドの内容をコードエディタで変更しないでください。
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: この呼び出しは ASP.NET Web フォーム デザイナに必要です。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.Unload += new System.EventHandler(this.Page_Unload);
        }

        #endregion
    }
}
