using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    internal static unsafe void awh(CDownloadConfirmationDlg* self) => throw new NotImplementedException();

    internal static unsafe void awi(CDownloadConfirmationDlg* self) => throw new NotImplementedException();

    internal static unsafe void awj(CDownloadConfirmationDlg* self) => throw new NotImplementedException();

    internal static unsafe AFX_MSGMAP* avx() => throw new NotImplementedException();

    internal static void bpy(bool askAgain) => throw new NotImplementedException();
}
