/*
 * Resolves the middle listing pane's query parameters. Each value missing or empty in the request
 * is replaced by a default: paper, media, section and edition IDs from Constants, date type "2", a
 * range from today to seven days later, and today for NewsDate. The resolved values are kept in
 * public fields, and the request is redirected to OutputFind.aspx only when the media ID is still
 * empty after defaulting.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace PELMERIO
{
    //
    // 一覧画面(中)
    //
    public class OutputList : System.Web.UI.Page
    {
        public string m_strNewsID;
        public string m_strMediaID;
        public string m_strDateType;
        public string m_strDateBegin;
        public string m_strDateEnd;
        public string m_strNewsDate;
        public string m_strSectionID;
        public string m_strEditionID;
        public string m_strAction;

        /// <summary>
        /// The parsed NewsDate, or today when none is given, in which case m_strNewsDate holds
        /// today as yyyy/MM/dd.
        /// </summary>
        public DateTime m_dtNewsDate;

        #region "フォームイベント"
        /// <summary>
        /// A NewsDate that is given is parsed with Convert.ToDateTime and throws when it is not a
        /// date.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            //
            // パラメータ取得
            // 
            m_strNewsID = Request["NewsID"];
            m_strMediaID = Request["MediaID"];
            m_strDateType = Request["DateType"];
            m_strDateBegin = Request["DateBegin"];
            m_strDateEnd = Request["DateEnd"];
            m_strNewsDate = Request["NewsDate"];
            m_strSectionID = Request["SectionID"];
            m_strEditionID = Request["EditionID"];
            m_strAction = Request["Action"];


            //
            // 値をチェック
            // 
            if (m_strNewsID == null || m_strNewsID == "")
                m_strNewsID = Constants.IDS_NEWSID;
            if (m_strMediaID == null || m_strMediaID == "")
                m_strMediaID = Constants.IDS_MEDIAID;
            if (m_strDateType == null || m_strDateType == "")
                m_strDateType = "2";
            if (m_strDateBegin == null || m_strDateBegin == "")
                m_strDateBegin = DateTime.Today.ToString("yyyy/MM/dd");
            if (m_strDateEnd == null || m_strDateEnd == "")
                m_strDateEnd = DateTime.Today.AddDays(7).ToString("yyyy/MM/dd");
            if (m_strNewsDate == null || m_strNewsDate == "")
            {
                m_dtNewsDate = DateTime.Today;
                m_strNewsDate = m_dtNewsDate.ToString("yyyy/MM/dd");
            }
            else
            {
                m_dtNewsDate = Convert.ToDateTime(m_strNewsDate);
            }
            if (m_strSectionID == null || m_strSectionID == "")
                m_strSectionID = Constants.IDS_SECTIONID;
            if (m_strEditionID == null || m_strEditionID == "")
                m_strEditionID = Constants.IDS_EDITIONID;


            //
            // 付帯情報がない場合は日別一覧にリダイレクト
            //
            if (m_strMediaID == "")
            {
                // An empty MediaID was already replaced by Constants.IDS_MEDIAID, so this branch
                // runs only if that constant is empty. The redirect forwards just the paper, media
                // and date-range values, and Response.Redirect ends the request.
                Response.Redirect("OutputFind.aspx"
                    + "?NewsID=" + m_strNewsID
                    + "&MediaID=" + m_strMediaID
                    + "&DateType=" + m_strDateType
                    + "&DateBegin=" + m_strDateBegin
                    + "&DateEnd=" + m_strDateEnd);
            }

        }
        #endregion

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
        }

        #endregion
    }
}
