/*
 * Holds one query result as plain values: a rate, a ratio, three coefficients, a total, ten
 * numbered quotes, a category, a label, an integer id and a message. Each decimal setter stores
 * the new value only when it compares unequal to the current one. String and int setters store
 * unconditionally. Nothing here computes, validates or raises notifications, so callers fill and
 * read every value themselves.
 */
using System.Runtime.CompilerServices;

namespace BeldeDor.Win.ZaoJia.Views.Query
{
	/// <summary>
	/// Because the constructor sets nothing, every decimal starts at zero, every string at null and
	/// Qfid at zero.
	/// </summary>
	public class JjcxViewModel
	{
		private decimal rate;

		private decimal ratio;

		private decimal coefficientB;

		private decimal coefficientA;

		private decimal coefficientC;

		private decimal total;

		/// <summary>
		/// The ten quotes are separate fields and properties numbered 1 to 10, with no array or
		/// index access, so code must reach each one by name.
		/// </summary>
		private decimal quote1;

		private decimal quote2;

		private decimal quote3;

		private decimal quote4;

		private decimal quote5;

		private decimal quote6;

		private decimal quote7;

		private decimal quote8;

		private decimal quote9;

		private decimal quote10;

		private string category;

		private string label;

		private int qfid;

		private string queryMessage;

		/// <summary>
		/// Decimal equality ignores trailing zeros, so the stored scale can survive a set. If 1.0
		/// is held and 1.00 is assigned, the values compare equal, nothing is stored and ToString
		/// still gives "1.0".
		/// </summary>
		public decimal CoefficientA
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return coefficientA;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (coefficientA != value)
				{
					coefficientA = value;
				}
			}
		}

		public decimal CoefficientB
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return coefficientB;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (coefficientB != value)
				{
					coefficientB = value;
				}
			}
		}

		public decimal Quote1
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return quote1;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (quote1 != value)
				{
					quote1 = value;
				}
			}
		}

		public decimal Quote10
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return quote10;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (quote10 != value)
				{
					quote10 = value;
				}
			}
		}

		public decimal Quote2
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return quote2;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (quote2 != value)
				{
					quote2 = value;
				}
			}
		}

		public decimal Quote3
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return quote3;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (quote3 != value)
				{
					quote3 = value;
				}
			}
		}

		public decimal Quote4
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return quote4;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (quote4 != value)
				{
					quote4 = value;
				}
			}
		}

		public decimal Quote5
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return quote5;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (quote5 != value)
				{
					quote5 = value;
				}
			}
		}

		public decimal Quote6
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return quote6;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (quote6 != value)
				{
					quote6 = value;
				}
			}
		}

		public decimal Quote7
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return quote7;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (quote7 != value)
				{
					quote7 = value;
				}
			}
		}

		public decimal Quote8
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return quote8;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (quote8 != value)
				{
					quote8 = value;
				}
			}
		}

		public decimal Quote9
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return quote9;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (quote9 != value)
				{
					quote9 = value;
				}
			}
		}

		/// <summary>
		/// Category is assigned without comparison, so null or an equal string is always stored.
		/// </summary>
		public string Category
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return category;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				category = value;
			}
		}

		/// <summary>
		/// Rate, Ratio and the three coefficients have no range checks, so zero and negative values
		/// are kept as given.
		/// </summary>
		public decimal Rate
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return rate;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (rate != value)
				{
					rate = value;
				}
			}
		}

		public decimal CoefficientC
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return coefficientC;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (coefficientC != value)
				{
					coefficientC = value;
				}
			}
		}

		public string Label
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return label;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				label = value;
			}
		}

		public decimal Ratio
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ratio;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (ratio != value)
				{
					ratio = value;
				}
			}
		}

		/// <summary>
		/// Qfid accepts any int, including zero and negatives, with no check.
		/// </summary>
		public int Qfid
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return qfid;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				qfid = value;
			}
		}

		/// <summary>
		/// QueryMessage is free text that stays null until a caller sets it.
		/// </summary>
		public string QueryMessage
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return queryMessage;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				queryMessage = value;
			}
		}

		/// <summary>
		/// Total is never derived from the quotes or coefficients here. Code that changes those
		/// inputs must set Total itself.
		/// </summary>
		public decimal Total
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return total;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				if (total != value)
				{
					total = value;
				}
			}
		}

		/// <summary>
		/// The constructor does nothing, so every value must be assigned after construction.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public JjcxViewModel()
		{
		}
	}
}
