/*
 * Button choices for UIManager.ShowNormalDialog; the flags may be combined.
 */
using System;

namespace DorraTec.Client
{
    [Flags]
    public enum DialogButtons
    {
        OK = 1,
        Cancel = 2,
        OKCancel = OK | Cancel,
        YesNo = 4,
        Confirm = 8,
    }
}
