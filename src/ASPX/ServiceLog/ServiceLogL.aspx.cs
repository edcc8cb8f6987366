namespace PELMERIO.ASPX.ServiceLog
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// ServiceLogL の概要の説明です。
	/// </summary>
	public class ServiceLogL : System.Web.UI.Page
	{
		#region ページ
		/// <summary>
		/// ページロード
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// This page has no server-side logic: Page_Load is empty, and OnInit only attaches it.
		/// </summary>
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
