/*
 * Two-state enum with explicit values 0 and 1, so Inactive is the default value.
 */
using System;

namespace BeldeDor.WPF.ZaoJia.Views.Func
{
    public enum ToggleState
    {
        Inactive = 0,
        Active = 1
    }
}
