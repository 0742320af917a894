/* Stand-in library: the windows, dialogs and controls of MFC (mfc140u.dll) and USER32 that the module
   calls, and the dialog class of the maker's BaseServices.dll. A window is a record holding its control
   id, its text, its check state, how its dialog ended, a dialog's controls and a list control's columns
   and rows; nothing is drawn. A window handle is the record's address; an MFC window object keeps its
   handle at +32. */
#include <stdlib.h>
#include <string.h>
#include "standins.h"

#define COLUMNS 8

struct window
{
    int id;
    wchar16 *text;
    int check;
    int result;
    struct window *child;
    struct window *next;
    int columns;
    wchar16 *heading[COLUMNS];
    int rows;
    wchar16 *(*cell)[COLUMNS];
};

static struct window **handle_of(void *object)
{
    return (struct window **)((char *)object + 32);
}

static wchar16 *dup16(const wchar16 *text)
{
    size_t length = 0;
    while (text != NULL && text[length] != 0)
        length++;
    wchar16 *copy = malloc((length + 1) * sizeof(wchar16));
    if (length)
        memcpy(copy, text, length * sizeof(wchar16));
    copy[length] = 0;
    return copy;
}

/* Copies text into a caller's buffer of size characters, ending in 0; returns the characters copied. */
static int copy_out(const wchar16 *text, wchar16 *buffer, int size)
{
    int length = 0;
    if (size <= 0)
        return 0;
    while (text != NULL && text[length] != 0 && length < size - 1)
    {
        buffer[length] = text[length];
        length++;
    }
    buffer[length] = 0;
    return length;
}

static void free_window(struct window *window)
{
    while (window->child != NULL)
    {
        struct window *child = window->child;
        window->child = child->next;
        free_window(child);
    }
    for (int row = 0; row < window->rows; row++)
        for (int column = 0; column < COLUMNS; column++)
            free(window->cell[row][column]);
    for (int column = 0; column < window->columns; column++)
        free(window->heading[column]);
    free(window->cell);
    free(window->text);
    free(window);
}

/* BM_GETCHECK, BM_SETCHECK, WM_GETTEXT, LVM_GETITEMCOUNT, LVM_GETCOLUMNW, LVM_GETITEMTEXTW. */
STDCALL intptr_t SendMessageW(struct window *window, uint32_t message, uintptr_t wParam, intptr_t lParam)
{
    switch (message)
    {
    case 240:
        return window->check;
    case 241:
        window->check = (int)wParam;
        return 0;
    case 13:
        return copy_out(window->text, (wchar16 *)lParam, (int)wParam);
    case 0x1004:
        return window->rows;
    case 0x105F:
        if (wParam >= (uintptr_t)window->columns)
            return 0;
        copy_out(window->heading[wParam], *(wchar16 **)(lParam + 12), *(int *)(lParam + 16));
        return 1;
    case 0x1073:
    {
        int subItem = *(int *)(lParam + 8);
        if (wParam >= (uintptr_t)window->rows || subItem < 0 || subItem >= COLUMNS)
            return 0;
        return copy_out(window->cell[wParam][subItem], *(wchar16 **)(lParam + 20), *(int *)(lParam + 24));
    }
    default:
        return 0;
    }
}

/* Binds the dialog's control with that id (made on first use) to the control object, unless bound. */
STDCALL void DDX_Control(void *exchange, int id, void *control)
{
    void *dialog = *(void **)((char *)exchange + 4);
    struct window **dialog_handle = handle_of(dialog);
    if (*dialog_handle == NULL)
        *dialog_handle = calloc(1, sizeof(struct window));
    struct window *child = (*dialog_handle)->child;
    while (child != NULL && child->id != id)
        child = child->next;
    if (child == NULL)
    {
        child = calloc(1, sizeof(struct window));
        child->id = id;
        child->next = (*dialog_handle)->child;
        (*dialog_handle)->child = child;
    }
    if (*handle_of(control) == NULL)
        *handle_of(control) = child;
}

/* The base dialog's init: the dialog has its window; TRUE lets the default focus be set. */
THISCALL int DialogOnInit(void *dialog)
{
    if (*handle_of(dialog) == NULL)
        *handle_of(dialog) = calloc(1, sizeof(struct window));
    return 1;
}

/* Ends the dialog with IDOK. */
THISCALL void DialogOnOk(void *dialog)
{
    (*handle_of(dialog))->result = 1;
}

/* The dialog object's teardown: its window and controls go, the object keeps no handle. */
THISCALL void DestroyDialog(void *dialog)
{
    if (*handle_of(dialog) != NULL)
        free_window(*handle_of(dialog));
    *handle_of(dialog) = NULL;
}

THISCALL void SetWindowText(void *control, const wchar16 *text)
{
    struct window *window = *handle_of(control);
    free(window->text);
    window->text = dup16(text);
}

/* Inserts a column heading before column (at the end past it); returns its index, -1 when full. */
THISCALL int InsertListColumn(void *list, int column, const wchar16 *heading, int format, int width, int subItem)
{
    struct window *window = *handle_of(list);
    if (window->columns == COLUMNS)
        return -1;
    if (column < 0 || column > window->columns)
        column = window->columns;
    memmove(&window->heading[column + 1], &window->heading[column], (window->columns - column) * sizeof(wchar16 *));
    window->heading[column] = dup16(heading);
    window->columns++;
    return column;
}

/* Inserts a row before item (at the end past it), its first cell the text when mask has LVIF_TEXT. */
THISCALL int InsertListItem(void *list, uint32_t mask, int item, const wchar16 *text, uint32_t state, uint32_t stateMask, int image, intptr_t parameter)
{
    struct window *window = *handle_of(list);
    if (item < 0 || item > window->rows)
        item = window->rows;
    window->cell = realloc(window->cell, (window->rows + 1) * sizeof(*window->cell));
    memmove(&window->cell[item + 1], &window->cell[item], (window->rows - item) * sizeof(*window->cell));
    memset(&window->cell[item], 0, sizeof(*window->cell));
    if (mask & 1)
        window->cell[item][0] = dup16(text);
    window->rows++;
    return item;
}

THISCALL int SetListItemText(void *list, int item, int subItem, const wchar16 *text)
{
    struct window *window = *handle_of(list);
    if (item < 0 || item >= window->rows || subItem < 0 || subItem >= COLUMNS)
        return 0;
    free(window->cell[item][subItem]);
    window->cell[item][subItem] = dup16(text);
    return 1;
}

/* The base dialog's runtime class: its name and object size. */
void *GetExceptionHandlerDialogClass(void)
{
    static const struct { const char *name; int size; } dialog_class = { "CDialogWithExceptionHandler", 176 };
    return (void *)&dialog_class;
}

/* For tests: how the dialog ended (1 for OK, 0 while it runs). */
int GetDialogResult(struct window *dialog)
{
    return dialog->result;
}
