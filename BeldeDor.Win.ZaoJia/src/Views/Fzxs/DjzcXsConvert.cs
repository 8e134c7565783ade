/*
 * Maps stored decimals to display values and back. Convert shows the value 1 as empty text.
 * ConvertBack swaps blank or zero input for string-table entries and passes other input through
 * unchanged. A separate holder pairs a ZaoJia_De_Dwgj with work-content and record-code text.
 */
using System;
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using System.Runtime.CompilerServices;
namespace BeldeDor.Win.ZaoJia.Views.Fzxs
{
	public class DjzcXsConvert
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DjzcXsConvert()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public object Convert(object value)
		{
			// The value must not be null, because ToString is called on it directly.
			decimal num = MathExtension.StringToDecimal(value.ToString());
			// Decimal equality ignores scale, so "1.00" and "1" both return "". Any other number,
			// such as 2.5, comes back as a decimal.
			if (num == new decimal(1))
			{
				return "";
			}
			return num;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public object ConvertBack(object value)
		{
			if (string.IsNullOrEmpty(value.ToString()) || value.ToString().Trim() == "")
			{
				return StringTable.StringLookup.GetString(1398);
			}
			// This check runs only on non-blank text. Text parsing to zero, such as "0.0", gets a
			// different string-table entry than blank input.
			if (MathExtension.StringToDecimal(value.ToString().Trim()) == decimal.Zero)
			{
				return StringTable.StringLookup.GetString(5814);
			}
			return value;
		}
	}
	public class ZaoJia_De_Dwgj_Qdzy
	{
		private ZaoJia_De_Dwgj dwgj;

		private string workContent;

		private string recordCode;

		public ZaoJia_De_Dwgj zaoJia_De_Dwgj
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return dwgj;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				dwgj = value;
			}
		}

		public string WorkContent
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return workContent;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				workContent = value;
			}
		}

		public string RecordCode
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return recordCode;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				recordCode = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ZaoJia_De_Dwgj_Qdzy()
		{
			// Sets zaoJia_De_Dwgj to a fresh instance so it is non-null after construction, though
			// the setter can still assign null later.
			zaoJia_De_Dwgj = new ZaoJia_De_Dwgj();
		}
	}
}
