/*
 * Serves a dialog that either reads or overwrites one text file kept under the system root stored
 * in mSystemInfo. Page_Load first fetches that root. When ACT is present it writes the posted
 * txtTRG text to the posted Path. Otherwise it resolves a path from the request, fills
 * m_strFileName and reads the file's non-blank lines into m_arNewsData. IsInRoot gates both
 * branches, any failure writes an alert script that closes the window and ends the response, and
 * both file operations use Shift_JIS.
 */
using System;
using System.Collections;
using System.Data.OracleClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace PELMERIO.ASPX.DLG
{
	/// <summary>
	/// OpenFile の概要の説明です。
	/// </summary>
	public class OpenFile : System.Web.UI.Page
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
			/*--- #ROOT#取得（読み書きするファイルは #ROOT# の下に限る） ---*/
			System.Data.OracleClient.OracleConnection conn=new OracleConnection(Constants.IDS_CONNECTION);
			System.Data.OracleClient.OracleCommand cmd=new OracleCommand();
			cmd.Connection = conn;
			conn.Open();
			cmd.CommandText = 
				"select nvl(ValueString,' ') as ValueString "
				+" from mSystemInfo "
				+" where SectionName='PELMERIOInfo' "
				+" and EntryName='SystemRoot'";
			// The root must be loaded before either branch runs, because it replaces #ROOT# in
			// read paths and bounds every path checked by IsInRoot.
			m_strRoot=((string)cmd.ExecuteScalar()).Trim();

			conn.Close();
			/*--- #ROOT#取得 ---*/
			string Act;
			Act = Request["ACT"];
			if(Act != null)
			{
				// In the write branch the Path value is checked exactly as sent; no #ROOT#
				// substitution is applied here, unlike the read branch.
				m_strFilePath = Request["Path"];
				if(!IsInRoot(m_strFilePath))
				{
					Response.Write(" <script language='jscript'>alert('エラーが発生しました。');window.close();</script>");
					// Response.End stops the request here, so WriteFile is never reached for a
					// path outside the root.
					Response.End();
				}
				string TRG;
				TRG = Request["txtTRG"];
				WriteFile(TRG);
			}
			else
			{
				string Name;
				Name = Request["Name"];
				// Name holds the name of another request field, and that field holds the path to
				// read.
				m_strFilePath = Request[Name];
				m_strFilePath = m_strFilePath.Replace("#ROOT#",m_strRoot);
				m_strFileName=System.IO.Path.GetFileName(m_strFilePath);
				if(IsInRoot(m_strFilePath) && System.IO.File.Exists(m_strFilePath)) ReadFile(m_strFilePath);
				else 
				{
					// The file name is JavaScript-encoded because it is placed inside a quoted
					// alert string.
					Response.Write(" <script language='jscript'>alert('指定されたファイル("+HttpUtility.JavaScriptStringEncode(m_strFileName)+")は存在しません。');window.close();</script>");
					Response.End();
				}
			}
		}
		// #ROOT# の下のパスか（\ も区切りとして見る）
		private bool IsInRoot(string p_strFilePath)
		{
			// Backslashes become the platform separator before GetFullPath, so ".." segments are
			// resolved before the prefix test. The root is forced to end with a separator so that
			// a root of C:\PEL does not admit C:\PEL2\a.txt. A null path returns false.
			string strRoot = System.IO.Path.GetFullPath(m_strRoot.Replace('\\', System.IO.Path.DirectorySeparatorChar));
			if(!strRoot.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString())) strRoot += System.IO.Path.DirectorySeparatorChar;
			return p_strFilePath != null
				&& System.IO.Path.GetFullPath(p_strFilePath.Replace('\\', System.IO.Path.DirectorySeparatorChar)).StartsWith(strRoot);
		}
		private void ReadFile(string p_strFilePath)
		{
			string Line="";
			try
			{
				System.IO.StreamReader sr = new System.IO.StreamReader(p_strFilePath,System.Text.Encoding.GetEncoding("Shift_JIS"));
				try
				{
					while((Line=sr.ReadLine())!=null)
					{
						// Whitespace-only lines are dropped, and the remaining lines are kept
						// untrimmed in file order.
						if(Line.Trim()!="") m_arNewsData.Add(Line);
					}
				}
				finally
				{
					sr.Close();
				}
			}
			catch(Exception e)
			{
				Response.Write("<body>");
				Response.Write(e.Message);
				Response.Write(" <script language='jscript'>alert('エラーが発生しました。');window.close();</script>");
				Response.Write("</body>");
				Response.End();
			}
		}
		private void WriteFile(string p_strLine)
		{
			try
			{
				// The false argument means overwrite, so afterwards the file holds only the posted
				// text.
				System.IO.StreamWriter sw = new System.IO.StreamWriter(m_strFilePath,false,System.Text.Encoding.GetEncoding("Shift_JIS")); 
				try
				{
					sw.Write(p_strLine);
				}
				finally
				{
					sw.Close();
				}
			}
			catch(Exception e)
			{
				Response.Write("<body>");
				Response.Write(e.Message);
				Response.Write(" <script language='jscript'>alert('エラーが発生しました。');window.close();</script>");
				Response.Write("</body>");
				Response.End();
			}
			// This is reached only when the write succeeded, because the catch block ends the
			// response.
			Response.Write(" <script language='jscript'>window.close();</script>");
			Response.End();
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
		}
		#endregion
		/// <summary>
		/// Public state filled by Page_Load: the resolved path, its file name and, in the read
		/// branch, the file's non-blank lines.
		/// </summary>
		public string m_strFilePath;
		public string m_strFileName;
		public System.Collections.ArrayList m_arNewsData=(new System.Collections.ArrayList());
		private string m_strRoot;
	}
}
