/*
 * Static helpers used across pages. They check whether a style ID is one of three spread style
 * codes, map a day index to its one-character Japanese weekday name, count days between dates, and
 * widen digits and A–F to full-width characters.
 */
using System;

namespace PELMERIO
{
	/// <summary>
	/// 多用されるプロセッシングをメソッドにしておく
	/// </summary>
	public class Common
	{
		//--------------------------------
		// 見開きスタイルかどうか
		//--------------------------------
		public static bool IsSpread(string p_strStyleID)
		{
			if (p_strStyleID == Constants.IDN_STYLECODE_SPREAD_A ||
				p_strStyleID == Constants.IDN_STYLECODE_SPREAD_B ||
				p_strStyleID == Constants.IDN_STYLECODE_SPREAD_C)
				return true;
			else
				return false;
		}

		//--------------------------------
		// 曜日名の取得
		//--------------------------------
		public static string GetDayOfWeekName(int p_nDayOfWeek)
		{
			string[] strNames = { "日", "月", "火", "水", "木", "金", "土" };

			// The index follows DayOfWeek, where 0 is Sunday and maps to "日"; any value outside
			// 0–6 returns an empty string instead of throwing.
			if (p_nDayOfWeek < 0 || p_nDayOfWeek >= strNames.Length)
				return "";

			return strNames[p_nDayOfWeek];
		}

		//--------------------------------
		// 指定日から本日までの日数
		//--------------------------------
		public static long GetDays(string p_strTopDate)
		{
			// TimeSpan.Days truncates toward zero; a date three days back gives 3, and a future
			// date gives a negative count.
			DateTime dtTop = Convert.ToDateTime(p_strTopDate);
			DateTime dtBot = DateTime.Today;

			return (dtBot - dtTop).Days;
		}

		//--------------------------------
		// 指定日間の日数（終了日未指定時は本日まで）
		//--------------------------------
		public static long GetDays(string p_strTopDate, string p_strBotDate)
		{
			DateTime dtTop = Convert.ToDateTime(p_strTopDate);
			DateTime dtBot;

			// A null, empty or blank end date counts up to today, the same as the one-argument
			// overload.
			if (p_strBotDate == null || p_strBotDate.Trim() == "")
				dtBot = DateTime.Today;
			else
				dtBot = Convert.ToDateTime(p_strBotDate);

			return (dtBot - dtTop).Days;
		}

		//--------------------------------
		// 数字と A〜F を全角に変換
		//--------------------------------
		public static string ToWide(string p_strNarrow)
		{
			string strWide = "";
			int nLength = p_strNarrow.Length;

			for (int i = 0; i < nLength; i++)
			{
				char ch = p_strNarrow[i];
				// Full-width digits and letters follow the same order as ASCII, so an offset
				// works: '7' - '0' is 7, added to '０' to give '７'. Lowercase a–f and all other
				// characters pass through unchanged.
				if (ch >= '0' && ch <= '9')
					strWide += (char)('０' + (ch - '0'));
				else if (ch >= 'A' && ch <= 'F')
					strWide += (char)('Ａ' + (ch - 'A'));
				else
					strWide += ch;
			}

			return strWide;
		}

	}
}
