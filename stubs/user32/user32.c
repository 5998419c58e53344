/*
 * Stand-in for the two hotkey functions of Windows' user32.dll, which these machines lack.
 * WinHotKey's DllImport of "user32.dll" finds libuser32.so through LD_LIBRARY_PATH=stubs/user32.
 * It only keeps the table of registered hotkeys; no key press is ever delivered.
 * Build: gcc -shared -fPIC -o stubs/user32/libuser32.so stubs/user32/user32.c
 */
#include <errno.h>
#include <stdlib.h>

#define ERROR_HOTKEY_ALREADY_REGISTERED 1409
#define ERROR_HOTKEY_NOT_REGISTERED 1419

struct hotkey
{
    void *hwnd;
    int id;
    unsigned int modifiers;
    unsigned int vk;
    struct hotkey *next;
};

static struct hotkey *hotkeys;

/* Records the hotkey; 0 with ERROR_HOTKEY_ALREADY_REGISTERED where the same keys are taken. */
int RegisterHotKey(void *hwnd, int id, unsigned int modifiers, unsigned int vk)
{
    struct hotkey *key;
    for (key = hotkeys; key != NULL; key = key->next)
    {
        if (key->modifiers == modifiers && key->vk == vk)
        {
            errno = ERROR_HOTKEY_ALREADY_REGISTERED;
            return 0;
        }
    }
    key = malloc(sizeof *key);
    if (key == NULL)
    {
        errno = ENOMEM;
        return 0;
    }
    key->hwnd = hwnd;
    key->id = id;
    key->modifiers = modifiers;
    key->vk = vk;
    key->next = hotkeys;
    hotkeys = key;
    return 1;
}

/* Removes what hwnd registered under id; 0 with ERROR_HOTKEY_NOT_REGISTERED where there is none. */
int UnregisterHotKey(void *hwnd, int id)
{
    struct hotkey **link;
    for (link = &hotkeys; *link != NULL; link = &(*link)->next)
    {
        if ((*link)->hwnd == hwnd && (*link)->id == id)
        {
            struct hotkey *key = *link;
            *link = key->next;
            free(key);
            return 1;
        }
    }
    errno = ERROR_HOTKEY_NOT_REGISTERED;
    return 0;
}
