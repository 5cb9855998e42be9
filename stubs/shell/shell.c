/* Stand-in for the phone's shell (Windows CE) as far as it handles the program's windows: the window shown last is
 * the active one, and a window asking to be maximized fills the screen. Mono's Windows Forms learn which window is
 * active from a window manager (the root window's _NET_ACTIVE_WINDOW) and ask it to maximize (_NET_WM_STATE); a bare
 * X server (Xvfb) has none, so no form is ever Activated. This does that much and nothing else (no frames, no focus).
 * It leaves at once when a window manager runs, and ends with the X server or with process PID.
 * Run: shell [PID]   (./start.sh builds and starts it) */
#include <X11/Xatom.h>
#include <X11/Xlib.h>
#include <signal.h>
#include <stdlib.h>
#include <unistd.h>

static Display *dpy;
static Window root, stack[256];
static int count;
static Atom activeAtom, stateAtom, maxHorzAtom, maxVertAtom, checkAtom;

static int ignoreErrors(Display *d, XErrorEvent *e) {
    return 0;
}

static void activate(Window w) {
    XChangeProperty(dpy, root, activeAtom, XA_WINDOW, 32, PropModeReplace, (unsigned char *)&w, 1);
}

static void drop(Window w) {
    for (int i = 0; i < count; i++)
        if (stack[i] == w) {
            for (int j = i; j < count - 1; j++)
                stack[j] = stack[j + 1];
            count--;
            return;
        }
}

static void maximize(Window w, int on) {
    if (on) {
        Atom state[2] = { maxHorzAtom, maxVertAtom };
        XMoveResizeWindow(dpy, w, 0, 0, DisplayWidth(dpy, DefaultScreen(dpy)), DisplayHeight(dpy, DefaultScreen(dpy)));
        XChangeProperty(dpy, w, stateAtom, XA_ATOM, 32, PropModeReplace, (unsigned char *)state, 2);
    } else {
        XDeleteProperty(dpy, w, stateAtom);
    }
}

/* A window mapped with _NET_WM_STATE already set asks to start maximized. */
static int wantsMaximized(Window w) {
    Atom type;
    int format, result = 0;
    unsigned long n, after;
    unsigned char *data = NULL;
    if (XGetWindowProperty(dpy, w, stateAtom, 0, 16, False, XA_ATOM, &type, &format, &n, &after, &data) == Success && data) {
        for (unsigned long i = 0; i < n; i++)
            if (((Atom *)data)[i] == maxHorzAtom || ((Atom *)data)[i] == maxVertAtom)
                result = 1;
        XFree(data);
    }
    return result;
}

int main(int argc, char **argv) {
    pid_t pid = argc > 1 ? atoi(argv[1]) : 0;
    dpy = XOpenDisplay(NULL);
    if (!dpy)
        return 1;
    root = DefaultRootWindow(dpy);
    activeAtom = XInternAtom(dpy, "_NET_ACTIVE_WINDOW", False);
    stateAtom = XInternAtom(dpy, "_NET_WM_STATE", False);
    maxHorzAtom = XInternAtom(dpy, "_NET_WM_STATE_MAXIMIZED_HORZ", False);
    maxVertAtom = XInternAtom(dpy, "_NET_WM_STATE_MAXIMIZED_VERT", False);
    checkAtom = XInternAtom(dpy, "_NET_SUPPORTING_WM_CHECK", False);
    Atom type;
    int format;
    unsigned long n, after;
    unsigned char *data = NULL;
    if (XGetWindowProperty(dpy, root, checkAtom, 0, 1, False, XA_WINDOW, &type, &format, &n, &after, &data) == Success && data) {
        XFree(data);
        if (n > 0)
            return 0;
    }
    XSetErrorHandler(ignoreErrors);
    XSelectInput(dpy, root, SubstructureNotifyMask);
    XFlush(dpy);
    for (;;) {
        while (!XPending(dpy)) {
            if (pid > 0 && kill(pid, 0) != 0)
                return 0;
            usleep(50000);
        }
        XEvent e;
        XNextEvent(dpy, &e);
        if (e.type == MapNotify && e.xmap.event == root && !e.xmap.override_redirect) {
            Window w = e.xmap.window;
            drop(w);
            if (count < 256)
                stack[count++] = w;
            if (wantsMaximized(w))
                maximize(w, 1);
            activate(w);
        } else if ((e.type == UnmapNotify && e.xunmap.event == root) || (e.type == DestroyNotify && e.xdestroywindow.event == root)) {
            Window w = e.type == UnmapNotify ? e.xunmap.window : e.xdestroywindow.window;
            int wasActive = count > 0 && stack[count - 1] == w;
            drop(w);
            if (wasActive && count > 0)
                activate(stack[count - 1]);
        } else if (e.type == ClientMessage && e.xclient.message_type == activeAtom) {
            Window w = e.xclient.window;
            drop(w);
            if (count < 256)
                stack[count++] = w;
            activate(w);
        } else if (e.type == ClientMessage && e.xclient.message_type == stateAtom) {
            long action = e.xclient.data.l[0];
            if (e.xclient.data.l[1] == (long)maxHorzAtom || e.xclient.data.l[1] == (long)maxVertAtom ||
                e.xclient.data.l[2] == (long)maxHorzAtom || e.xclient.data.l[2] == (long)maxVertAtom)
                maximize(e.xclient.window, action == 1 || (action == 2 && !wantsMaximized(e.xclient.window)));
        }
        XFlush(dpy);
    }
}
