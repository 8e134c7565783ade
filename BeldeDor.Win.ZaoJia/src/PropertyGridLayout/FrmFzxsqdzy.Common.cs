/*
 * Before each layout pass, calls a non-public method on the grid's third child with two fifths of
 * the grid width, and ignores any failure.
 */
using System;
using System.Windows.Forms;

namespace PropertyGridLayout
{
	internal class WidthAdjustedPropertyGrid : PropertyGrid
	{
		protected override void OnLayout(LayoutEventArgs levent)
		{
			// For example, a 503-pixel grid gives 201, because integer division drops the
			// remainder.
			int num = Width * 2 / 5;
			Control control = base.Controls[2];
			Type type = control.GetType();
			try
			{
				type.InvokeMember(StringTable.StringLookup.GetString(62024), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.InvokeMethod, null, control, new object[1] { num });
			}
			catch
			{
			}
			base.OnLayout(levent);
		}
	}
}
