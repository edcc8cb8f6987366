/*
 * Reads the DateType, DateBegin and DateEnd request values into public fields. DateType falls back
 * to "2" when it is missing or only blanks. The two dates are kept exactly as given and stay null
 * when absent.
 */
namespace PELMERIO.ASPX.ViewSchedule
{
	using System;
	using System.Web;
	using System.Web.UI;

	/// <summary>
	/// ScheduleFind の概要の説明です。
	/// </summary>
	public class ScheduleFind : System.Web.UI.Page
	{
		#region メンバー変数
		public string m_strDateType;
		public string m_strDateBegin;
		public string m_strDateEnd;
		#endregion

		#region ページ
		/// <summary>
		/// ページロード
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//初期化
			m_strDateType = Request["DateType"];
			m_strDateBegin = Request["DateBegin"];
			m_strDateEnd = Request["DateEnd"];

			if(m_strDateType == null || m_strDateType.Trim() == "")
				m_strDateType = "2";
		}
		#endregion

		#region Windows フォーム デザイナで生成されたコード 
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN : この呼び出しは、ASP.NET Web フォーム デザイナで必要です。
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
			this.Load   += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
