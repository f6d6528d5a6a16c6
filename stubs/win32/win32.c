/*
 * Stand-in for the Windows user32, kernel32 and gdi32 functions that LuXr calls, for running
 * it on an X display under Mono (Windows is a host this machine lacks). LuXr.exe.config beside
 * this file maps user32.dll, kernel32.dll and gdi32.dll here. Each function works on $DISPLAY:
 * hotkeys are key grabs on the root window that post WM_HOTKEY to the registering window, and
 * the desktop DC copies pixels from the root window into a libgdiplus bitmap.
 */
#define _GNU_SOURCE
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/keysym.h>
#include <malloc.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>

#define MOD_ALT 1
#define MOD_CONTROL 2
#define MOD_SHIFT 4
#define WM_HOTKEY 0x0312
#define MAX_ITEMS 64

static Display *dpy;
static pthread_t listener;

static Display *display(void)
{
    if (!dpy) {
        XInitThreads();
        dpy = XOpenDisplay(NULL);
    }
    return dpy;
}

/* ---- kernel32: atoms ---- */

static char *atoms[MAX_ITEMS];
static int atom_refs[MAX_ITEMS];

int GlobalAddAtom(const char *name)
{
    int i, free_slot = -1;
    for (i = 0; i < MAX_ITEMS; i++) {
        if (atoms[i] && strcmp(atoms[i], name) == 0) {
            atom_refs[i]++;
            return 0xC000 + i;
        }
        if (!atoms[i] && free_slot < 0)
            free_slot = i;
    }
    if (free_slot < 0)
        return 0;
    atoms[free_slot] = strdup(name);
    atom_refs[free_slot] = 1;
    return 0xC000 + free_slot;
}

int GlobalDeleteAtom(int atom)
{
    int i = atom - 0xC000;
    if (i >= 0 && i < MAX_ITEMS && atoms[i] && --atom_refs[i] == 0) {
        free(atoms[i]);
        atoms[i] = NULL;
    }
    return 0;
}

/* ---- user32: hotkeys ---- */

struct hotkey { int used; long hwnd; int id; KeyCode code; unsigned int mods; };
static struct hotkey hotkeys[MAX_ITEMS];
/* NumLock and CapsLock must not keep a hotkey from firing. */
static const unsigned int lock_masks[] = { 0, LockMask, Mod2Mask, LockMask | Mod2Mask };
static int grab_failed;

static int on_grab_error(Display *d, XErrorEvent *e)
{
    grab_failed = 1;
    return 0;
}

static void post_hotkey(struct hotkey *h)
{
    XEvent ev;
    memset(&ev, 0, sizeof ev);
    ev.xclient.type = ClientMessage;
    ev.xclient.window = h->hwnd;
    ev.xclient.message_type = XInternAtom(dpy, "_SWF_PostMessageAtom", False);
    ev.xclient.format = 32;
    ev.xclient.data.l[0] = h->hwnd;
    ev.xclient.data.l[1] = WM_HOTKEY;
    ev.xclient.data.l[2] = h->id;
    XSendEvent(dpy, h->hwnd, False, NoEventMask, &ev);
    XFlush(dpy);
}

static void *listen_keys(void *arg)
{
    struct pollfd pfd = { ConnectionNumber(dpy), POLLIN, 0 };
    for (;;) {
        XLockDisplay(dpy);
        while (XPending(dpy)) {
            XEvent ev;
            int i;
            XNextEvent(dpy, &ev);
            if (ev.type != KeyPress)
                continue;
            for (i = 0; i < MAX_ITEMS; i++)
                if (hotkeys[i].used && hotkeys[i].code == ev.xkey.keycode
                    && hotkeys[i].mods == (ev.xkey.state & (ShiftMask | ControlMask | Mod1Mask)))
                    post_hotkey(&hotkeys[i]);
        }
        XUnlockDisplay(dpy);
        poll(&pfd, 1, 100);
    }
    return NULL;
}

static KeySym vk_to_keysym(int vk)
{
    if (vk >= 'A' && vk <= 'Z')
        return XK_a + (vk - 'A');
    if (vk >= '0' && vk <= '9')
        return XK_0 + (vk - '0');
    return NoSymbol;
}

static void ungrab(struct hotkey *h)
{
    unsigned int i;
    for (i = 0; i < sizeof lock_masks / sizeof lock_masks[0]; i++)
        XUngrabKey(dpy, h->code, h->mods | lock_masks[i], DefaultRootWindow(dpy));
}

int RegisterHotKey(long hwnd, int id, int modifiers, int vk)
{
    int (*old_handler)(Display *, XErrorEvent *);
    struct hotkey *h = NULL;
    KeySym sym = vk_to_keysym(vk);
    unsigned int i;

    if (!display() || sym == NoSymbol)
        return 0;
    for (i = 0; i < MAX_ITEMS && !h; i++)
        if (!hotkeys[i].used)
            h = &hotkeys[i];
    if (!h)
        return 0;
    XLockDisplay(dpy);
    h->hwnd = hwnd;
    h->id = id;
    h->code = XKeysymToKeycode(dpy, sym);
    h->mods = (modifiers & MOD_ALT ? Mod1Mask : 0) | (modifiers & MOD_CONTROL ? ControlMask : 0)
        | (modifiers & MOD_SHIFT ? ShiftMask : 0);
    grab_failed = 0;
    old_handler = XSetErrorHandler(on_grab_error);
    for (i = 0; i < sizeof lock_masks / sizeof lock_masks[0]; i++)
        XGrabKey(dpy, h->code, h->mods | lock_masks[i], DefaultRootWindow(dpy), True,
                 GrabModeAsync, GrabModeAsync);
    XSync(dpy, False);
    XSetErrorHandler(old_handler);
    if (grab_failed) {
        ungrab(h);
        XSync(dpy, False);
    } else {
        h->used = 1;
        if (!listener)
            pthread_create(&listener, NULL, listen_keys, NULL);
    }
    XUnlockDisplay(dpy);
    return !grab_failed;
}

int UnregisterHotKey(long hwnd, int id)
{
    int i, found = 0;
    if (!display())
        return 0;
    XLockDisplay(dpy);
    for (i = 0; i < MAX_ITEMS; i++)
        if (hotkeys[i].used && hotkeys[i].hwnd == hwnd && hotkeys[i].id == id) {
            ungrab(&hotkeys[i]);
            hotkeys[i].used = 0;
            found = 1;
        }
    XSync(dpy, False);
    XUnlockDisplay(dpy);
    return found;
}

/* ---- user32 and gdi32: screen capture ---- */

/* libgdiplus, the library that Mono's System.Drawing runs on. */
typedef struct GpBitmap GpBitmap;
int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0,
                              GpBitmap **bitmap);
int GdipDisposeImage(GpBitmap *image);
#define PixelFormat32bppRGB 0x00022009

/*
 * A bitmap handle is the address of a copy of the libgdiplus bitmap object mapped below 2 GiB,
 * since LuXr passes handles as int and Mono's Image.FromHbitmap takes the handle as that
 * object. The copy shares the pixels with the original, which stays alive until DeleteObject.
 */
struct bitmap { int used; GpBitmap *original; void *copy; size_t copy_size; uint32_t *pixels; int w, h; };
static struct bitmap bitmaps[MAX_ITEMS];

/* A DC handle is 1 + its index; the desktop's DC shows the root window. */
struct dc { int used; int desktop; struct bitmap *selected; };
static struct dc dcs[MAX_ITEMS];

static int new_dc(int desktop)
{
    int i;
    for (i = 0; i < MAX_ITEMS; i++)
        if (!dcs[i].used) {
            dcs[i].used = 1;
            dcs[i].desktop = desktop;
            dcs[i].selected = NULL;
            return i + 1;
        }
    return 0;
}

static struct dc *dc_of(int hdc)
{
    return hdc > 0 && hdc <= MAX_ITEMS && dcs[hdc - 1].used ? &dcs[hdc - 1] : NULL;
}

static struct bitmap *bitmap_of(int handle)
{
    int i;
    for (i = 0; i < MAX_ITEMS; i++)
        if (bitmaps[i].used && (intptr_t)bitmaps[i].copy == handle)
            return &bitmaps[i];
    return NULL;
}

int GetDesktopWindow(void)
{
    return display() ? (int)DefaultRootWindow(dpy) : 0;
}

int GetWindowDC(int hwnd)
{
    return display() && hwnd == (int)DefaultRootWindow(dpy) ? new_dc(1) : 0;
}

int ReleaseDC(int hwnd, int hdc)
{
    struct dc *dc = dc_of(hdc);
    if (!dc || !dc->desktop)
        return 0;
    dc->used = 0;
    return 1;
}

int CreateCompatibleDC(int hdc)
{
    return new_dc(0);
}

int DeleteDC(int hdc)
{
    struct dc *dc = dc_of(hdc);
    if (!dc || dc->desktop)
        return 0;
    dc->used = 0;
    return 1;
}

int CreateCompatibleBitmap(int hdc, int w, int h)
{
    struct bitmap *b = NULL;
    int i;
    for (i = 0; i < MAX_ITEMS && !b; i++)
        if (!bitmaps[i].used)
            b = &bitmaps[i];
    if (!b || w <= 0 || h <= 0)
        return 0;
    b->pixels = calloc((size_t)w * h, 4);
    if (!b->pixels)
        return 0;
    if (GdipCreateBitmapFromScan0(w, h, w * 4, PixelFormat32bppRGB, b->pixels, &b->original) != 0) {
        free(b->pixels);
        return 0;
    }
    b->copy_size = malloc_usable_size(b->original);
    b->copy = mmap(NULL, b->copy_size, PROT_READ | PROT_WRITE,
                   MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT, -1, 0);
    if (b->copy == MAP_FAILED || (uintptr_t)b->copy >= 0x80000000u) {
        if (b->copy != MAP_FAILED)
            munmap(b->copy, b->copy_size);
        GdipDisposeImage(b->original);
        free(b->pixels);
        return 0;
    }
    memcpy(b->copy, b->original, b->copy_size);
    b->w = w;
    b->h = h;
    b->used = 1;
    return (int)(intptr_t)b->copy;
}

int SelectObject(int hdc, int obj)
{
    struct dc *dc = dc_of(hdc);
    struct bitmap *b = bitmap_of(obj), *old;
    if (!dc || !b)
        return 0;
    old = dc->selected;
    dc->selected = b;
    return old ? (int)(intptr_t)old->copy : 0;
}

int BitBlt(int hdcDest, int xDest, int yDest, int w, int h, int hdcSrc, int xSrc, int ySrc, int rop)
{
    struct dc *dest = dc_of(hdcDest), *src = dc_of(hdcSrc);
    struct bitmap *b;
    XImage *img;
    int x0, y0, x1, y1, x, y;
    if (!dest || !dest->selected || !src || !src->desktop)
        return 0;
    b = dest->selected;
    /* Only the part that lies on the screen and in the bitmap is copied. */
    x0 = xSrc > 0 ? xSrc : 0;
    y0 = ySrc > 0 ? ySrc : 0;
    x1 = xSrc + w < DisplayWidth(dpy, DefaultScreen(dpy)) ? xSrc + w : DisplayWidth(dpy, DefaultScreen(dpy));
    y1 = ySrc + h < DisplayHeight(dpy, DefaultScreen(dpy)) ? ySrc + h : DisplayHeight(dpy, DefaultScreen(dpy));
    if (x1 <= x0 || y1 <= y0)
        return 1;
    img = XGetImage(dpy, DefaultRootWindow(dpy), x0, y0, x1 - x0, y1 - y0, AllPlanes, ZPixmap);
    if (!img)
        return 0;
    for (y = y0; y < y1; y++)
        for (x = x0; x < x1; x++) {
            int bx = xDest + x - xSrc, by = yDest + y - ySrc;
            if (bx >= 0 && bx < b->w && by >= 0 && by < b->h)
                b->pixels[by * b->w + bx] = 0xFF000000u | (uint32_t)XGetPixel(img, x - x0, y - y0);
        }
    XDestroyImage(img);
    return 1;
}

int DeleteObject(int obj)
{
    struct bitmap *b = bitmap_of(obj);
    if (!b)
        return 0;
    munmap(b->copy, b->copy_size);
    GdipDisposeImage(b->original);
    free(b->pixels);
    b->used = 0;
    return 1;
}
