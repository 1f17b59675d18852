/* Stand-in for Windows' user32.dll under Mono on Linux: the functions the program declares from it
 * (PrineVo.Controls.WinApis, FlatComponent, FlatChildForm, FlatGrid, Sync.UserActivity,
 * S00F_BangGiaV2, BangGiaKhungCuon, PosScanBox). A window handle here is what Mono's WinForms gives
 * as Control.Handle: the X11 window of the control's client area. What X11 can do is done over a
 * connection of this library's own (libX11, libXext and libXtst are opened when first needed, so
 * building needs only gcc); a message for a control goes to Mono's WinForms, whose window
 * procedure answers it. The mapping is the dllmap in AppManager.exe.config. */
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

typedef int BOOL;
typedef uint32_t UINT, DWORD;
typedef intptr_t LRESULT, LPARAM;
typedef uintptr_t WPARAM;
typedef void *HWND;
typedef struct { UINT cbSize; DWORD dwTime; } LASTINPUTINFO;

/* Xlib's types and the few of its calls used here, as libX11.so.6 exports them. */
typedef struct _XDisplay Display;
typedef unsigned long Window, Atom, XID;
typedef struct {
    int type; unsigned long serial; int send_event; Display *display; Window window;
    Atom message_type; int format; long l[5];
} XClientMessageEvent;
typedef union { int type; XClientMessageEvent xclient; long pad[24]; } XEvent;
typedef struct {
    int x, y, width, height, border_width, depth; void *visual; Window root;
    int class_, bit_gravity, win_gravity, backing_store; unsigned long backing_planes, backing_pixel;
    int save_under; unsigned long colormap; int map_installed, map_state;
    long all_event_masks, your_event_mask, do_not_propagate_mask; int override_redirect; void *screen;
} XWindowAttributes;
typedef struct { int hi; unsigned int lo; } XSyncValue;
typedef struct { char *name; XID counter; XSyncValue resolution; } XSyncSystemCounter;

static struct {
    Display *(*OpenDisplay)(const char *);
    Window (*DefaultRootWindow)(Display *);
    int (*DefaultScreen)(Display *);
    int (*DisplayWidth)(Display *, int);
    int (*DisplayHeight)(Display *, int);
    int (*QueryTree)(Display *, Window, Window *, Window *, Window **, unsigned int *);
    int (*Free)(void *);
    int (*GetWindowAttributes)(Display *, Window, XWindowAttributes *);
    int (*GetGeometry)(Display *, Window, Window *, int *, int *, unsigned int *, unsigned int *, unsigned int *, unsigned int *);
    int (*TranslateCoordinates)(Display *, Window, Window, int, int, int *, int *, Window *);
    int (*QueryPointer)(Display *, Window, Window *, Window *, int *, int *, int *, int *, unsigned int *);
    int (*QueryKeymap)(Display *, char[32]);
    unsigned char (*KeysymToKeycode)(Display *, unsigned long);
    int (*GetInputFocus)(Display *, Window *, int *);
    int (*SetInputFocus)(Display *, Window, int, unsigned long);
    Atom (*InternAtom)(Display *, const char *, int);
    int (*GetWindowProperty)(Display *, Window, Atom, long, long, int, Atom, Atom *, int *, unsigned long *, unsigned long *, unsigned char **);
    int (*SendEvent)(Display *, Window, int, long, XEvent *);
    int (*MapRaised)(Display *, Window);
    int (*UnmapWindow)(Display *, Window);
    int (*RaiseWindow)(Display *, Window);
    int (*MoveWindow)(Display *, Window, int, int);
    int (*MoveResizeWindow)(Display *, Window, int, int, unsigned int, unsigned int);
    int (*IconifyWindow)(Display *, Window, int);
    int (*Flush)(Display *);
    int (*Sync)(Display *, int);
    /* libXext: the SYNC extension's IDLETIME counter, the time since the last input. */
    int (*SyncQueryExtension)(Display *, int *, int *);
    int (*SyncInitialize)(Display *, int *, int *);
    XSyncSystemCounter *(*SyncListSystemCounters)(Display *, int *);
    void (*SyncFreeSystemCounterList)(XSyncSystemCounter *);
    int (*SyncQueryCounter)(Display *, XID, XSyncValue *);
    /* libXtst: input as if from the devices. */
    int (*TestFakeButtonEvent)(Display *, unsigned int, int, unsigned long);
    int (*TestFakeMotionEvent)(Display *, int, int, int, unsigned long);
    int (*TestFakeRelativeMotionEvent)(Display *, int, int, unsigned long);
} x;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Display *dpy;
static XID idle_counter;

#define LOAD(lib, field, name) (x.field = dlsym(lib, name))

/* Opens the X connection once ($DISPLAY, as Mono's WinForms does) and takes the lock; NULL
 * (unlocked) without a display. */
static Display *x_begin(void)
{
    pthread_mutex_lock(&lock);
    if (!dpy) {
        void *xl = dlopen("libX11.so.6", RTLD_NOW | RTLD_GLOBAL);
        if (xl && LOAD(xl, OpenDisplay, "XOpenDisplay") && LOAD(xl, DefaultRootWindow, "XDefaultRootWindow")
            && LOAD(xl, DefaultScreen, "XDefaultScreen") && LOAD(xl, DisplayWidth, "XDisplayWidth")
            && LOAD(xl, DisplayHeight, "XDisplayHeight") && LOAD(xl, QueryTree, "XQueryTree") && LOAD(xl, Free, "XFree")
            && LOAD(xl, GetWindowAttributes, "XGetWindowAttributes") && LOAD(xl, GetGeometry, "XGetGeometry") && LOAD(xl, TranslateCoordinates, "XTranslateCoordinates")
            && LOAD(xl, QueryPointer, "XQueryPointer") && LOAD(xl, QueryKeymap, "XQueryKeymap")
            && LOAD(xl, KeysymToKeycode, "XKeysymToKeycode") && LOAD(xl, GetInputFocus, "XGetInputFocus")
            && LOAD(xl, SetInputFocus, "XSetInputFocus") && LOAD(xl, InternAtom, "XInternAtom")
            && LOAD(xl, GetWindowProperty, "XGetWindowProperty") && LOAD(xl, SendEvent, "XSendEvent")
            && LOAD(xl, MapRaised, "XMapRaised") && LOAD(xl, UnmapWindow, "XUnmapWindow")
            && LOAD(xl, RaiseWindow, "XRaiseWindow") && LOAD(xl, MoveWindow, "XMoveWindow")
            && LOAD(xl, MoveResizeWindow, "XMoveResizeWindow") && LOAD(xl, IconifyWindow, "XIconifyWindow")
            && LOAD(xl, Flush, "XFlush") && LOAD(xl, Sync, "XSync"))
            dpy = x.OpenDisplay(NULL);
        if (dpy) {
            void *xe = dlopen("libXext.so.6", RTLD_NOW);
            int ev, err, maj, min, n, i;
            if (xe && LOAD(xe, SyncQueryExtension, "XSyncQueryExtension") && LOAD(xe, SyncInitialize, "XSyncInitialize")
                && LOAD(xe, SyncListSystemCounters, "XSyncListSystemCounters")
                && LOAD(xe, SyncFreeSystemCounterList, "XSyncFreeSystemCounterList")
                && LOAD(xe, SyncQueryCounter, "XSyncQueryCounter")
                && x.SyncQueryExtension(dpy, &ev, &err) && x.SyncInitialize(dpy, &maj, &min)) {
                XSyncSystemCounter *c = x.SyncListSystemCounters(dpy, &n);
                for (i = 0; c && i < n; i++)
                    if (strcmp(c[i].name, "IDLETIME") == 0)
                        idle_counter = c[i].counter;
                if (c)
                    x.SyncFreeSystemCounterList(c);
            }
            void *xt = dlopen("libXtst.so.6", RTLD_NOW);
            if (!xt || !LOAD(xt, TestFakeButtonEvent, "XTestFakeButtonEvent") || !LOAD(xt, TestFakeMotionEvent, "XTestFakeMotionEvent")
                || !LOAD(xt, TestFakeRelativeMotionEvent, "XTestFakeRelativeMotionEvent"))
                x.TestFakeButtonEvent = NULL;
        }
    }
    if (!dpy)
        pthread_mutex_unlock(&lock);
    return dpy;
}

static void x_end(void)
{
    x.Flush(dpy);
    pthread_mutex_unlock(&lock);
}

/* The window's ancestor that is a child of the root: the top-level window (or the window
 * manager's frame around it); 0 for a window that does not exist. */
static Window top_of(Window w, Window *root)
{
    Window parent, *kids;
    unsigned int n;
    for (;;) {
        if (!x.QueryTree(dpy, w, root, &parent, &kids, &n))
            return 0;
        if (kids)
            x.Free(kids);
        if (parent == *root || parent == 0)
            return w;
        w = parent;
    }
}

/* A window's CARDINAL property (first item), searched from the window up to the root. */
static int ancestor_cardinal(Window w, const char *name, unsigned long *value)
{
    Atom prop = x.InternAtom(dpy, name, 1), type;
    Window root, parent, *kids;
    unsigned int n;
    while (prop && w) {
        int format;
        unsigned long items, after;
        unsigned char *data = NULL;
        if (x.GetWindowProperty(dpy, w, prop, 0, 1, 0, 0 /* AnyPropertyType */, &type, &format, &items, &after, &data) == 0
            && data && items > 0) {
            *value = format == 32 ? *(unsigned long *)data : 0;
            x.Free(data);
            return format == 32;
        }
        if (data)
            x.Free(data);
        if (!x.QueryTree(dpy, w, &root, &parent, &kids, &n))
            return 0;
        if (kids)
            x.Free(kids);
        w = parent == root ? 0 : parent;
    }
    return 0;
}

/* True when a window manager that follows the EWMH runs (it sets _NET_SUPPORTING_WM_CHECK). */
static int has_wm(Window root)
{
    unsigned long v;
    return ancestor_cardinal(root, "_NET_SUPPORTING_WM_CHECK", &v);
}

/* The window a window manager manages for this window: the ancestor carrying WM_STATE. */
static Window managed_of(Window w)
{
    Atom state = x.InternAtom(dpy, "WM_STATE", 1), type;
    Window root, parent, *kids;
    unsigned int n;
    while (state && w) {
        int format;
        unsigned long items, after;
        unsigned char *data = NULL;
        x.GetWindowProperty(dpy, w, state, 0, 1, 0, 0, &type, &format, &items, &after, &data);
        if (data)
            x.Free(data);
        if (type != 0)
            return w;
        if (!x.QueryTree(dpy, w, &root, &parent, &kids, &n))
            return 0;
        if (kids)
            x.Free(kids);
        w = parent == root ? 0 : parent;
    }
    return 0;
}

static void net_message(Window root, Window w, const char *name, long a, long b, long c, long d)
{
    XEvent e;
    memset(&e, 0, sizeof e);
    e.xclient.type = 33; /* ClientMessage */
    e.xclient.window = w;
    e.xclient.message_type = x.InternAtom(dpy, name, 0);
    e.xclient.format = 32;
    e.xclient.l[0] = a; e.xclient.l[1] = b; e.xclient.l[2] = c; e.xclient.l[3] = d;
    x.SendEvent(dpy, root, 0, (1L << 19) | (1L << 20) /* SubstructureNotify|SubstructureRedirect */, &e);
}

/* Environment.TickCount under Mono: the monotonic clock in milliseconds. */
static DWORD tick_count(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return (DWORD)(ts.tv_sec * 1000 + ts.tv_nsec / 1000000);
}

/* The window that Mono's WinForms maps, moves and raises for a control: the parent of its client
 * window, or the window itself at the top. */
static Window frame_of(Window w, Window *root)
{
    Window parent, *kids;
    unsigned int n;
    if (!x.QueryTree(dpy, w, root, &parent, &kids, &n))
        return 0;
    if (kids)
        x.Free(kids);
    return parent == *root ? w : parent;
}

static int viewable(Window w)
{
    XWindowAttributes a;
    return x.GetWindowAttributes(dpy, w, &a) && a.map_state == 2 /* IsViewable */;
}

/* ---- Mono's WinForms (System.Windows.Forms' internal XplatUI and Hwnd), through Mono's embedding API. ---- */
static struct {
    void *(*image_loaded)(const char *);
    void *(*class_from_name)(void *, const char *, const char *);
    void *(*class_get_method_from_name)(void *, const char *, int);
    void *(*runtime_invoke)(void *, void *, void **, void **);
    void *(*object_unbox)(void *);
    void *send, *hwnd_of;
} mono;

/* A static method of System.Windows.Forms' class; NULL outside Mono or before WinForms is loaded. */
static void *winforms_method(const char *cls, const char *name, int nargs)
{
    void *img, *c;
    if (!(mono.image_loaded = dlsym(RTLD_DEFAULT, "mono_image_loaded"))
        || !(mono.class_from_name = dlsym(RTLD_DEFAULT, "mono_class_from_name"))
        || !(mono.class_get_method_from_name = dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name"))
        || !(mono.runtime_invoke = dlsym(RTLD_DEFAULT, "mono_runtime_invoke"))
        || !(mono.object_unbox = dlsym(RTLD_DEFAULT, "mono_object_unbox"))
        || !(img = mono.image_loaded("System.Windows.Forms"))
        || !(c = mono.class_from_name(img, "System.Windows.Forms", cls)))
        return NULL;
    return mono.class_get_method_from_name(c, name, nargs);
}

/* XplatUI.SendMessage: the control's window procedure answers. */
static LRESULT winforms_send(HWND hWnd, UINT msg, WPARAM wParam, LPARAM lParam)
{
    if (!mono.send && !(mono.send = winforms_method("XplatUI", "SendMessage", 4)))
        return 0;
    int m = (int)msg;
    void *args[4] = { &hWnd, &m, &wParam, &lParam };
    void *exc = NULL;
    void *ret = mono.runtime_invoke(mono.send, NULL, args, &exc);
    return exc || !ret ? 0 : *(LRESULT *)mono.object_unbox(ret);
}

/* Whether the X window is one that Mono's WinForms made in this process (Hwnd.GetObjectFromWindow). */
static int winforms_window(Window w)
{
    if (!mono.hwnd_of && !(mono.hwnd_of = winforms_method("Hwnd", "GetObjectFromWindow", 1)))
        return 0;
    void *args[1] = { &w };
    void *exc = NULL;
    void *ret = mono.runtime_invoke(mono.hwnd_of, NULL, args, &exc);
    return !exc && ret;
}

/* A drag of the window by its caption (WM_NCLBUTTONDOWN on HTCAPTION, WM_SYSCOMMAND SC_MOVE):
 * a window manager is asked to move the top-level window; without one, the window follows the
 * pointer until the left button is released, as Windows' move loop does. A child window is left to
 * Mono's WinForms (its own window manager moves MDI children). */
static LRESULT caption_drag(HWND hWnd, UINT msg, WPARAM wParam, LPARAM lParam)
{
    Window root, w = (Window)hWnd, top, managed, r, c;
    int px, py, wx, wy, tx, ty, nx, ny;
    unsigned int mask, tw, th, bw, depth;
    if (!x_begin())
        return 0;
    top = top_of(w, &root);
    managed = top ? managed_of(w) : 0;
    if (top && managed && has_wm(root)) {
        x.QueryPointer(dpy, root, &r, &c, &px, &py, &wx, &wy, &mask);
        net_message(root, managed, "_NET_WM_MOVERESIZE", px, py, 8 /* _NET_WM_MOVERESIZE_MOVE */, 1);
        x_end();
        return 0;
    }
    if (!top || (top != w && frame_of(w, &root) != top)) {
        x_end();
        return winforms_send(hWnd, msg, wParam, lParam);
    }
    x.GetGeometry(dpy, top, &r, &tx, &ty, &tw, &th, &bw, &depth);
    x.QueryPointer(dpy, root, &r, &c, &px, &py, &wx, &wy, &mask);
    while (mask & (1 << 8) /* Button1Mask */) {
        usleep(10000);
        if (!x.QueryPointer(dpy, root, &r, &c, &nx, &ny, &wx, &wy, &mask))
            break;
        x.MoveWindow(dpy, top, tx + nx - px, ty + ny - py);
        x.Flush(dpy);
    }
    x_end();
    return 0;
}

/* ---- user32 ---- */

LRESULT SendMessage(HWND hWnd, UINT msg, WPARAM wParam, LPARAM lParam)
{
    switch (msg) {
    case 0x000B: /* WM_SETREDRAW: X11 draws on expose and invalidation; nothing is held back. */
        return 0;
    case 0x00A1: /* WM_NCLBUTTONDOWN */
        if ((uint32_t)wParam == 2 /* HTCAPTION */)
            return caption_drag(hWnd, msg, wParam, lParam);
        break;
    case 0x0112: /* WM_SYSCOMMAND */
        if (((uint32_t)wParam & 0xFFF0) == 0xF010 /* SC_MOVE */)
            return caption_drag(hWnd, msg, wParam, lParam);
        break;
    }
    return winforms_send(hWnd, msg, wParam, lParam);
}

LRESULT SendMessageW(HWND hWnd, UINT msg, WPARAM wParam, LPARAM lParam) { return SendMessage(hWnd, msg, wParam, lParam); }
LRESULT SendMessageA(HWND hWnd, UINT msg, WPARAM wParam, LPARAM lParam) { return SendMessage(hWnd, msg, wParam, lParam); }

/* Nothing was held back (WM_SETREDRAW above), so there is nothing to repaint: success. */
BOOL RedrawWindow(HWND hWnd, const void *lprcUpdate, void *hrgnUpdate, UINT flags)
{
    return 1;
}

/* The pointer is held by Mono's WinForms, whose capture ends when the button is released; the
 * caption drag above does not need it released. */
BOOL ReleaseCapture(void)
{
    return 1;
}

/* Shows, hides, minimizes or maximizes; answers whether the window was visible before. */
BOOL ShowWindow(HWND hWnd, int nCmdShow)
{
    Window root, w;
    BOOL was;
    if (!x_begin())
        return 0;
    w = frame_of((Window)hWnd, &root);
    if (!w) {
        x_end();
        return 0;
    }
    was = viewable(w);
    switch (nCmdShow) {
    case 0: /* SW_HIDE */
        x.UnmapWindow(dpy, w);
        break;
    case 2: case 6: case 7: case 11: /* SW_SHOWMINIMIZED, SW_MINIMIZE, SW_SHOWMINNOACTIVE, SW_FORCEMINIMIZE */
        x.IconifyWindow(dpy, w, x.DefaultScreen(dpy));
        break;
    case 3: /* SW_SHOWMAXIMIZED */
        x.MapRaised(dpy, w);
        if (has_wm(root)) {
            net_message(root, w, "_NET_WM_STATE", 1 /* add */, x.InternAtom(dpy, "_NET_WM_STATE_MAXIMIZED_VERT", 0),
                        x.InternAtom(dpy, "_NET_WM_STATE_MAXIMIZED_HORZ", 0), 1);
        } else if (top_of(w, &root) == w) {
            int s = x.DefaultScreen(dpy);
            x.MoveResizeWindow(dpy, w, 0, 0, x.DisplayWidth(dpy, s), x.DisplayHeight(dpy, s));
        }
        break;
    default:
        x.MapRaised(dpy, w);
        break;
    }
    x_end();
    return was;
}

/* Shows or hides the window at once (no animation here). */
BOOL AnimateWindow(HWND hWnd, DWORD dwTime, DWORD dwFlags)
{
    return ShowWindow(hWnd, (dwFlags & 0x10000) /* AW_HIDE */ ? 0 : 5 /* SW_SHOW */);
}

/* The window that has the keyboard: the window manager's active window, or X's input focus. */
HWND GetForegroundWindow(void)
{
    Window root, focus = 0;
    unsigned long active;
    int revert;
    if (!x_begin())
        return 0;
    root = x.DefaultRootWindow(dpy);
    if (has_wm(root) && ancestor_cardinal(root, "_NET_ACTIVE_WINDOW", &active))
        focus = active;
    else
        x.GetInputFocus(dpy, &focus, &revert);
    x_end();
    return (HWND)(focus > 1 /* None, PointerRoot */ ? focus : 0);
}

/* Raises the window's top level and gives it the keyboard. */
BOOL SetForegroundWindow(HWND hWnd)
{
    Window root, top, managed;
    if (!x_begin())
        return 0;
    top = top_of((Window)hWnd, &root);
    if (top) {
        x.RaiseWindow(dpy, top);
        managed = managed_of((Window)hWnd);
        if (has_wm(root) && managed)
            net_message(root, managed, "_NET_ACTIVE_WINDOW", 2, 0, 0, 0);
        else if (viewable((Window)hWnd))
            x.SetInputFocus(dpy, (Window)hWnd, 2 /* RevertToParent */, 0);
    }
    x_end();
    return top != 0;
}

/* The process that owns the window: this one for a window of Mono's WinForms here (the window or
 * an ancestor), else _NET_WM_PID, which window managers' clients set on their top-level windows.
 * The thread is the process's first one, whose id on Linux is the process id. 0 when unknown. */
DWORD GetWindowThreadProcessId(HWND hWnd, DWORD *lpdwProcessId)
{
    unsigned long pid = 0;
    Window w = (Window)hWnd, root, parent, *kids;
    unsigned int n;
    if (x_begin()) {
        if (!ancestor_cardinal(w, "_NET_WM_PID", &pid))
            pid = 0;
        while (!pid && w && x.QueryTree(dpy, w, &root, &parent, &kids, &n)) {
            if (kids)
                x.Free(kids);
            if (winforms_window(w))
                pid = (unsigned long)getpid();
            w = parent == root ? 0 : parent;
        }
        x_end();
    }
    if (lpdwProcessId)
        *lpdwProcessId = (DWORD)pid;
    return (DWORD)pid;
}

/* The tick count of the last input: now less the X server's idle time (SYNC's IDLETIME). */
BOOL GetLastInputInfo(LASTINPUTINFO *plii)
{
    XSyncValue idle;
    BOOL ok = 0;
    if (!plii || plii->cbSize != sizeof *plii || !x_begin())
        return 0;
    if (idle_counter && x.SyncQueryCounter(dpy, idle_counter, &idle)) {
        plii->dwTime = tick_count() - (DWORD)(((uint64_t)(uint32_t)idle.hi << 32) | idle.lo);
        ok = 1;
    }
    x_end();
    return ok;
}

/* X keysyms of the virtual keys. */
static unsigned long keysym_of(int vk)
{
    static const struct { int vk; unsigned long sym; } map[] = {
        { 0x08, 0xff08 }, { 0x09, 0xff09 }, { 0x0D, 0xff0d }, { 0x10, 0xffe1 }, { 0x11, 0xffe3 }, { 0x12, 0xffe9 },
        { 0x13, 0xff13 }, { 0x14, 0xffe5 }, { 0x1B, 0xff1b }, { 0x20, 0x0020 }, { 0x21, 0xff55 }, { 0x22, 0xff56 },
        { 0x23, 0xff57 }, { 0x24, 0xff50 }, { 0x25, 0xff51 }, { 0x26, 0xff52 }, { 0x27, 0xff53 }, { 0x28, 0xff54 },
        { 0x2D, 0xff63 }, { 0x2E, 0xffff }, { 0x90, 0xff7f }, { 0x91, 0xff14 }, { 0xA0, 0xffe1 }, { 0xA1, 0xffe2 },
        { 0xA2, 0xffe3 }, { 0xA3, 0xffe4 }, { 0xA4, 0xffe9 }, { 0xA5, 0xffea }, { 0x6A, 0xffaa }, { 0x6B, 0xffab },
        { 0x6D, 0xffad }, { 0x6E, 0xffae }, { 0x6F, 0xffaf },
    };
    unsigned int i;
    if ((vk >= '0' && vk <= '9'))
        return vk;
    if (vk >= 'A' && vk <= 'Z')
        return vk + ('a' - 'A');
    if (vk >= 0x60 && vk <= 0x69) /* VK_NUMPAD0.. */
        return 0xffb0 + vk - 0x60;
    if (vk >= 0x70 && vk <= 0x87) /* VK_F1..VK_F24 */
        return 0xffbe + vk - 0x70;
    for (i = 0; i < sizeof map / sizeof map[0]; i++)
        if (map[i].vk == vk)
            return map[i].sym;
    return 0;
}

/* The key's state: 0x8000 while it is down, bit 0 when Caps Lock, Num Lock or Scroll Lock is on.
 * The generic Shift, Ctrl and Alt keys count either side's key. */
short GetKeyState(int nVirtKey)
{
    Window root, r, c;
    char keys[32];
    int rx, ry, wx, wy, i;
    unsigned int mask;
    short state = 0;
    unsigned long syms[2] = { keysym_of(nVirtKey & 0xFF), 0 };
    if (!x_begin())
        return 0;
    root = x.DefaultRootWindow(dpy);
    x.QueryPointer(dpy, root, &r, &c, &rx, &ry, &wx, &wy, &mask);
    switch (nVirtKey & 0xFF) {
    case 0x01: state = (mask & (1 << 8)) ? (short)0x8000 : 0; break;  /* VK_LBUTTON */
    case 0x02: state = (mask & (1 << 10)) ? (short)0x8000 : 0; break; /* VK_RBUTTON */
    case 0x04: state = (mask & (1 << 9)) ? (short)0x8000 : 0; break;  /* VK_MBUTTON */
    case 0x10: syms[1] = 0xffe2; break; /* VK_SHIFT: Shift_R too */
    case 0x11: syms[1] = 0xffe4; break; /* VK_CONTROL: Control_R */
    case 0x12: syms[1] = 0xffea; break; /* VK_MENU: Alt_R */
    case 0x14: state = (mask & (1 << 1)) ? 1 : 0; break; /* VK_CAPITAL: LockMask */
    case 0x90: state = (mask & (1 << 4)) ? 1 : 0; break; /* VK_NUMLOCK: Mod2Mask */
    }
    x.QueryKeymap(dpy, keys);
    for (i = 0; i < 2; i++) {
        unsigned char code = syms[i] ? x.KeysymToKeycode(dpy, syms[i]) : 0;
        if (code && (keys[code >> 3] & (1 << (code & 7))))
            state |= (short)0x8000;
    }
    x_end();
    return state;
}

/* Moves the pointer and presses or releases its buttons through the XTEST extension. */
void mouse_event(DWORD dwFlags, DWORD dx, DWORD dy, DWORD dwData, uintptr_t dwExtraInfo)
{
    static const struct { DWORD flag; unsigned int button; int press; } buttons[] = {
        { 0x02, 1, 1 }, { 0x04, 1, 0 }, { 0x08, 3, 1 }, { 0x10, 3, 0 }, { 0x20, 2, 1 }, { 0x40, 2, 0 },
    };
    unsigned int i;
    if (!x_begin())
        return;
    if (x.TestFakeButtonEvent) {
        if (dwFlags & 0x0001) { /* MOUSEEVENTF_MOVE */
            int s = x.DefaultScreen(dpy);
            if (dwFlags & 0x8000) /* MOUSEEVENTF_ABSOLUTE: 0..65535 over the screen */
                x.TestFakeMotionEvent(dpy, s, (int)((long)dx * x.DisplayWidth(dpy, s) / 65536),
                                      (int)((long)dy * x.DisplayHeight(dpy, s) / 65536), 0);
            else
                x.TestFakeRelativeMotionEvent(dpy, (int)dx, (int)dy, 0);
        }
        for (i = 0; i < sizeof buttons / sizeof buttons[0]; i++)
            if (dwFlags & buttons[i].flag)
                x.TestFakeButtonEvent(dpy, buttons[i].button, buttons[i].press, 0);
        if (dwFlags & 0x0800) { /* MOUSEEVENTF_WHEEL: a click of button 4 (up) or 5 (down) a notch */
            unsigned int b = (int)dwData > 0 ? 4 : 5;
            for (i = 0; i < (unsigned int)((int)dwData > 0 ? (int)dwData : -(int)dwData) / 120; i++) {
                x.TestFakeButtonEvent(dpy, b, 1, 0);
                x.TestFakeButtonEvent(dpy, b, 0, 0);
            }
        }
    }
    x_end();
}
