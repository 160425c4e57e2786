/*
 * String extensions that cut text around marker strings, returning an empty string when a marker
 * is missing or nothing lies between.
 */
using System;


namespace DupInOut.Classes
{
	public static class SubstringExtensions
	{
		/// <summary>
		/// Takes the text after the first a and before the last b: "x[ab]y" with "[" and "]" gives
		/// "ab", while markers that touch or overlap give "".
		/// </summary>
		public static string Between(this string value, string a, string b)
		{
			int posA = value.IndexOf(a);
			int posB = value.LastIndexOf(b);
			if (posA == -1)
			{
				return "";
			}
			if (posB == -1)
			{
				return "";
			}
			int adjustedPosA = posA + a.Length;
			if (adjustedPosA >= posB)
			{
				return "";
			}
			return value.Substring(adjustedPosA, posB - adjustedPosA);
		}

		public static string Before(this string value, string a)
		{
			int posA = value.IndexOf(a);
			if (posA == -1)
			{
				return "";
			}
			return value.Substring(0, posA);
		}

		/// <summary>
		/// Uses the last a, so "a.b.c" after "." gives "c"; a marker at the very end gives "".
		/// </summary>
		public static string After(this string value, string a)
		{
			int posA = value.LastIndexOf(a);
			if (posA == -1)
			{
				return "";
			}
			int adjustedPosA = posA + a.Length;
			if (adjustedPosA >= value.Length)
			{
				return "";
			}
			return value.Substring(adjustedPosA);
		}
	}
}
