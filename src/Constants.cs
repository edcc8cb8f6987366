/*
 * Shared constants: the connection string, which is read once from appSettings and is null if the
 * key is absent, default IDs, SQL group literals, advert, style and interval codes, and the codes
 * for page and section operations.
 */
using System;

namespace PELMERIO
{
	/// <summary>
	/// 共通の定数
	/// </summary>
	public class Constants
	{
		// DB接続文字列（Web.config の appSettings）
		public static readonly string IDS_CONNECTION = System.Configuration.ConfigurationManager.AppSettings["IDS_CONNECTION"];

		// 既定の ID
		public const string IDS_NEWSID = "01";
		public const string IDS_MEDIAID = "01";
		public const string IDS_REGIONID = "01";
		public const string IDS_SECTIONID = "01";
		public const string IDS_EDITIONID = "01";

		// SQL の in (...) に入れる既定のグループ
		public const string IDS_MEDIAGROUP = "'01'";
		/// <summary>
		/// These values carry their own quotes for pasting into SQL, so "in (" + IDS_MEDIAGROUP +
		/// ")" gives in ('01').
		/// </summary>
		public const string IDS_SECTIONGROUP = "'01'";

		// 広告種別
		public const string IDS_ADVERTTYPE_BOTTOM = "01";
		public const string IDS_ADVERTTYPE_INNER = "02";

		// 発行間隔：特別編成
		public const string IDS_PRESSINTERVAL_SPECIAL = "00";

		// 面名未設定時の表示
		public const string IDS_PAGE_UNDEFINEDGENRE = "未設定";

		// スタイルコード
		public const string IDN_STYLECODE_SPREAD_A = "03";
		public const string IDN_STYLECODE_SPREAD_B = "04";
		public const string IDN_STYLECODE_SPREAD_C = "05";
		public const string IDN_STYLECODE_BLANKET = "06";
		public const string IDN_STYLECODE_LEAFLET = "07";

		// 面構成の操作
		public const string IDN_PAGE_START = "0";
		/// <summary>
		/// The operation codes are one-character strings from "0" to "4", compared as text.
		/// </summary>
		public const string IDN_PAGE_PATTERNLOAD = "1";
		public const string IDN_PAGE_INSERT = "2";
		public const string IDN_PAGE_APPEND = "3";
		public const string IDN_PAGE_DELETE = "4";

		// 版の操作
		public const string IDN_SECTIONAPPEND = "1";
		public const string IDN_SECTIONDELETE = "2";

		// 工程 ID
		public const string PROCESSID = "ABCDEFGHIJ";
	}
}
