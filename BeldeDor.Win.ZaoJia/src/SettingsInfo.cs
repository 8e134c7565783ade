/*
 * Holds a set of ribbon and visual style settings: the QatBelowRibbon and MinimiseRibbon flags, a
 * C1VisualStyle name, a RecentDocuments collection and a read-only VisualStyleList. Each settable
 * value is a plain field behind a property that stores and returns it unchecked.
 */
using System.Text;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace BeldeDor.Win.ZaoJia
{
	public class SettingsInfo
	{
		private readonly string visualStyleList;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool qatBelowRibbon;

		/// <summary>
		/// The constructor leaves this null, so RecentDocuments returns null until a collection is
		/// assigned.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private StringCollection recentDocuments;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool minimiseRibbon;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string c1VisualStyle;

		public bool QatBelowRibbon
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.qatBelowRibbon;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.qatBelowRibbon = value;
			}
		}

		public StringCollection RecentDocuments
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.recentDocuments;
			}
			// The caller's collection reference is stored as is, so later edits through either
			// reference are seen by both.
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.recentDocuments = value;
			}
		}

		public bool MinimiseRibbon
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.minimiseRibbon;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.minimiseRibbon = value;
			}
		}

		public string C1VisualStyle
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.c1VisualStyle;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.c1VisualStyle = value;
			}
		}

		public string VisualStyleList
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this.visualStyleList;
			}
		}

		/// <summary>
		/// Fills visualStyleList once from the string table; without a setter, this value stays
		/// fixed for the instance.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SettingsInfo()
		{
			this.visualStyleList = StringTable.StringLookup.GetString(35684);
		}
	}
}
