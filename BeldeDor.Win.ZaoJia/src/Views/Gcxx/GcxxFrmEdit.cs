/*
 * Translates between integer codes and enum names for two settings. Convert casts an integer to
 * the enum and returns its name. ConvertBack compares the text with two named members and returns
 * the matched member's hash code, or a string-table entry when nothing matches.
 */
using System;
using BeldeDor.Win.ZaoJiaDb.Models;
using System.Runtime.CompilerServices;
namespace BeldeDor.Win.ZaoJia.Views.Gcxx
{
	public class JJFFConverter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public object Convert(object value)
		{
			// An integer with no named member comes back as its digits; for example, 7 gives "7".
			return ((EnumJJFF)System.Convert.ToInt32(value)).ToString();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public object ConvertBack(object value)
		{
			string text = value.ToString();
			if (text == EnumJJFF.Dejj.ToString())
			{
				return EnumJJFF.Dejj.GetHashCode();
			}
			if (text == EnumJJFF.Qdjj.ToString())
			{
				return EnumJJFF.Qdjj.GetHashCode();
			}
			// Any text other than the two names, including blank text, gets this entry instead of
			// a number.
			return StringTable.StringLookup.GetString(1398);
		}
	}
	public class JSFFConverter
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public object Convert(object value)
		{
			return ((EnumJSFF)System.Convert.ToInt32(value)).ToString();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public object ConvertBack(object value)
		{
			string text = value.ToString();
			if (text == EnumJSFF.Jyjs.ToString())
			{
				return EnumJSFF.Jyjs.GetHashCode();
			}
			if (text == EnumJSFF.Ybjs.ToString())
			{
				return EnumJSFF.Ybjs.GetHashCode();
			}
			return StringTable.StringLookup.GetString(1404);
		}
	}
}
