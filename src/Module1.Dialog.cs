using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
    private static unsafe AFX_MSGMAP* confirmationDialogMessageMap;

    // The two static controls show the dialog's two texts.
    internal static unsafe void ShowConfirmationTexts(CDownloadConfirmationDlg* self)
    {
        SetWindowText((CWnd*)((byte*)self + 176), GetStringBuffer((ATL.CSimpleStringT*)((byte*)self + 688)));
        SetWindowText((CWnd*)((byte*)self + 304), GetStringBuffer((ATL.CSimpleStringT*)((byte*)self + 692)));
    }

    internal static unsafe void InsertConfirmationColumns(CDownloadConfirmationDlg* self)
    {
        CListCtrl* list = (CListCtrl*)((byte*)self + 432);
        fixed (char* artist = "Artist", title = "Title")
        {
            InsertListColumn(list, 0, artist, 0, -1, -1);
            InsertListColumn(list, 1, title, 0, -1, -1);
        }
    }

    // One row per track: a track is two CStrings, artist then title.
    internal static unsafe void InsertConfirmationRows(CDownloadConfirmationDlg* self)
    {
        CListCtrl* list = (CListCtrl*)((byte*)self + 432);
        ATL.CStringT* track = *(ATL.CStringT**)((byte*)self + 696);
        ATL.CStringT* last = *(ATL.CStringT**)((byte*)self + 700);
        for (int row = 0; track != last; row++)
        {
            // Mask 1 (LVIF_TEXT): the item's text is the artist.
            int item = InsertListItem(list, 1U, row, GetStringBuffer((ATL.CSimpleStringT*)track), 0U, 0U, 0, 0);
            SetListItemText(list, item, 1, GetStringBuffer((ATL.CSimpleStringT*)(track + 1)));
            track = track + 2;
        }
    }

    // The map has no entries of its own: only the end marker (24 zero bytes). The base dialog's map
    // lives in the maker's library, which the module imports no function for, so the link stays null.
    internal static unsafe AFX_MSGMAP* GetThisMessageMap()
    {
        if (confirmationDialogMessageMap == null)
        {
            byte* map = (byte*)calloc(1U, 32U);
            *(byte**)(map + 4) = map + 8;
            confirmationDialogMessageMap = (AFX_MSGMAP*)map;
        }

        return confirmationDialogMessageMap;
    }

    internal static unsafe void SetAskBeforeDownload(bool askAgain)
    {
        ATL.CStringT key;
        fixed (char* name = "AskBeforeDownload")
        {
            ConstructString(&key, name);
        }

        SetConfigBool(&key, askAgain);
        DestroyString(&key);
    }
}
