/* Stand-in for coredll.dll, the Windows CE operating system of the phone, for the parts' [DllImport]s under Mono.
 * GDI: an HDC is a libgdiplus graphics, which Mono's Graphics.FromHdc accepts; GetDC(hwnd) draws into the X window
 * (GetDC(0): the root window), a memory DC into the libgdiplus bitmap (HBITMAP) selected into it.
 * PlaySound, SetSystemTime and CreateProcess (the browser) do nothing here: each appends a line saying what it was
 * asked to the file named by TALBETO_DEVICE_LOG (else stderr) and reports success; the clock is never set.
 * Built as libcoredll.so by TalbeTo.Utils/TalbeToUtils.csproj; TalbeTo.Utils.dll.config maps the spellings. */
#include <X11/Xlib.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

typedef int GpStatus;
typedef void GpGraphics;
typedef void GpImage;
typedef void GpBrush;
typedef struct { uint32_t version; void *debugEventCallback; int suppressBackgroundThread; int suppressExternalCodecs; } GdiplusStartupInput;

GpStatus GdiplusStartup(uintptr_t *token, const GdiplusStartupInput *input, void *output);
GpStatus GdipCreateFromXDrawable_linux(Drawable d, Display *dpy, GpGraphics **graphics);
GpStatus GdipCreateFromHDC(void *hdc, GpGraphics **graphics);
GpStatus GdipGetImageGraphicsContext(GpImage *image, GpGraphics **graphics);
GpStatus GdipDeleteGraphics(GpGraphics *graphics);
GpStatus GdipCreateBitmapFromScan0(int width, int height, int stride, int format, uint8_t *scan0, GpImage **bitmap);
GpStatus GdipDisposeImage(GpImage *image);
GpStatus GdipGetImageWidth(GpImage *image, unsigned int *width);
GpStatus GdipGetImageHeight(GpImage *image, unsigned int *height);
GpStatus GdipGraphicsClear(GpGraphics *graphics, uint32_t argb);
GpStatus GdipSetCompositingMode(GpGraphics *graphics, int mode);
GpStatus GdipSetInterpolationMode(GpGraphics *graphics, int mode);
GpStatus GdipCreateSolidFill(uint32_t argb, GpBrush **brush);
GpStatus GdipDeleteBrush(GpBrush *brush);
GpStatus GdipFillRectangleI(GpGraphics *graphics, GpBrush *brush, int x, int y, int width, int height);
GpStatus GdipDrawImageRectRect(GpGraphics *graphics, GpImage *image, float dx, float dy, float dw, float dh,
    float sx, float sy, float sw, float sh, int srcUnit, void *attributes, void *callback, void *data);

#define PixelFormat32bppRGB 0x00022009
#define CompositingModeSourceCopy 1
#define InterpolationModeNearestNeighbor 5
#define UnitPixel 2
#define SND_MEMORY 0x0004
#define EM_GETLINECOUNT 0x00BA

typedef struct Bmp { struct Bmp *next; GpImage *image; struct Dc *dc; } Bmp;
/* A window DC has no bitmap; a memory DC has a 1x1 stock bitmap until one is selected. */
typedef struct Dc { struct Dc *next; GpGraphics *g; GpImage *stock; Bmp *bmp; int memory; } Dc;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Display *dpy;
static Dc *dcs;
static Bmp *bmps;
/* Which pointer of a libgdiplus memory graphics holds its image: Graphics.FromHdc draws into that image, so
 * SelectObject points it at the selected bitmap. Found at start by looking for a known image. */
static int imageSlot = -1;

static int init(void) {
    if (dpy)
        return 1;
    uintptr_t token;
    GdiplusStartupInput input = { 1, NULL, 0, 0 };
    GdiplusStartup(&token, &input, NULL);
    XInitThreads();
    dpy = XOpenDisplay(NULL);
    if (!dpy)
        return 0;
    GpImage *image;
    GpGraphics *g;
    if (GdipCreateBitmapFromScan0(1, 1, 0, PixelFormat32bppRGB, NULL, &image) == 0) {
        if (GdipGetImageGraphicsContext(image, &g) == 0) {
            for (int i = 0; i < 32 && imageSlot < 0; i++)
                if (((void **)g)[i] == image)
                    imageSlot = i;
            GdipDeleteGraphics(g);
        }
        GdipDisposeImage(image);
    }
    return 1;
}

static Dc *findDc(void *hdc) {
    for (Dc *d = dcs; d; d = d->next)
        if (d->g == hdc)
            return d;
    return NULL;
}

static Bmp *findBmp(void *h) {
    for (Bmp *b = bmps; b; b = b->next)
        if (b->image == h)
            return b;
    return NULL;
}

static void selectInto(Dc *d, Bmp *b) {
    if (d->bmp)
        d->bmp->dc = NULL;
    d->bmp = b;
    if (b)
        b->dc = d;
    ((void **)d->g)[imageSlot] = b ? b->image : d->stock;
}

void *GetDC(unsigned long hWnd) {
    void *result = NULL;
    pthread_mutex_lock(&lock);
    GpGraphics *g;
    if (init() && GdipCreateFromXDrawable_linux(hWnd ? hWnd : DefaultRootWindow(dpy), dpy, &g) == 0) {
        Dc *d = calloc(1, sizeof(Dc));
        d->g = g;
        d->next = dcs;
        dcs = d;
        result = g;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

static int unlinkDc(void *hdc, int memory) {
    for (Dc **p = &dcs; *p; p = &(*p)->next) {
        Dc *d = *p;
        if (d->g == hdc && d->memory == memory) {
            *p = d->next;
            if (memory) {
                selectInto(d, NULL);
                GdipDeleteGraphics(d->g);
                GdipDisposeImage(d->stock);
            } else {
                GdipDeleteGraphics(d->g);
                XFlush(dpy);
            }
            free(d);
            return 1;
        }
    }
    return 0;
}

intptr_t ReleaseDC(unsigned long hWnd, void *hdc) {
    pthread_mutex_lock(&lock);
    intptr_t result = unlinkDc(hdc, 0);
    pthread_mutex_unlock(&lock);
    return result;
}

void *CreateCompatibleDC(void *hdc) {
    void *result = NULL;
    pthread_mutex_lock(&lock);
    GpImage *stock;
    GpGraphics *g;
    if (init() && imageSlot >= 0 && GdipCreateBitmapFromScan0(1, 1, 0, PixelFormat32bppRGB, NULL, &stock) == 0) {
        if (GdipGetImageGraphicsContext(stock, &g) == 0) {
            Dc *d = calloc(1, sizeof(Dc));
            d->g = g;
            d->stock = stock;
            d->memory = 1;
            d->next = dcs;
            dcs = d;
            result = g;
        } else {
            GdipDisposeImage(stock);
        }
    }
    pthread_mutex_unlock(&lock);
    return result;
}

int DeleteDC(void *hdc) {
    pthread_mutex_lock(&lock);
    int result = unlinkDc(hdc, 1);
    pthread_mutex_unlock(&lock);
    return result;
}

void *CreateCompatibleBitmap(void *hdc, int width, int height) {
    void *result = NULL;
    pthread_mutex_lock(&lock);
    GpImage *image;
    GpGraphics *g;
    if (init() && width > 0 && height > 0 && GdipCreateBitmapFromScan0(width, height, 0, PixelFormat32bppRGB, NULL, &image) == 0) {
        if (GdipGetImageGraphicsContext(image, &g) == 0) {
            GdipGraphicsClear(g, 0xFF000000);
            GdipDeleteGraphics(g);
        }
        Bmp *b = calloc(1, sizeof(Bmp));
        b->image = image;
        b->next = bmps;
        bmps = b;
        result = image;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

/* Returns the bitmap selected before, or 0 when hdc is no memory DC or the bitmap is unknown or in another DC. */
void *SelectObject(void *hdc, void *object) {
    void *result = NULL;
    pthread_mutex_lock(&lock);
    Dc *d = findDc(hdc);
    Bmp *b = findBmp(object);
    if (d && d->memory && (object == d->stock || (b && (!b->dc || b->dc == d)))) {
        result = d->bmp ? d->bmp->image : d->stock;
        selectInto(d, b);
    }
    pthread_mutex_unlock(&lock);
    return result;
}

/* Like GDI, a bitmap still selected into a DC is not deleted. */
void *DeleteObject(void *object) {
    int result = 0;
    pthread_mutex_lock(&lock);
    for (Bmp **p = &bmps; *p; p = &(*p)->next) {
        Bmp *b = *p;
        if (b->image == object && !b->dc) {
            *p = b->next;
            GdipDisposeImage(b->image);
            free(b);
            result = 1;
            break;
        }
    }
    pthread_mutex_unlock(&lock);
    return (void *)(intptr_t)result;
}

/* SRCCOPY from a memory DC; the part of the destination whose source lies outside the bitmap becomes white. */
int StretchBlt(void *hdcDest, int dx, int dy, int dw, int dh, void *hdcSrc, int sx, int sy, int sw, int sh, uint32_t rop) {
    int result = 0;
    pthread_mutex_lock(&lock);
    Dc *d = findDc(hdcDest);
    Dc *s = findDc(hdcSrc);
    GpGraphics *g;
    if (d && s && s->memory && dw > 0 && dh > 0 && sw > 0 && sh > 0 && GdipCreateFromHDC(hdcDest, &g) == 0) {
        GpImage *image = s->bmp ? s->bmp->image : s->stock;
        unsigned int bw, bh;
        GdipGetImageWidth(image, &bw);
        GdipGetImageHeight(image, &bh);
        int x0 = sx < 0 ? 0 : sx, y0 = sy < 0 ? 0 : sy;
        int x1 = sx + sw > (int)bw ? (int)bw : sx + sw, y1 = sy + sh > (int)bh ? (int)bh : sy + sh;
        GdipSetCompositingMode(g, CompositingModeSourceCopy);
        GdipSetInterpolationMode(g, InterpolationModeNearestNeighbor);
        if (x0 != sx || y0 != sy || x1 != sx + sw || y1 != sy + sh) {
            GpBrush *white;
            GdipCreateSolidFill(0xFFFFFFFF, &white);
            GdipFillRectangleI(g, white, dx, dy, dw, dh);
            GdipDeleteBrush(white);
        }
        if (x1 > x0 && y1 > y0) {
            float fx = (float)dw / sw, fy = (float)dh / sh;
            GdipDrawImageRectRect(g, image, dx + (x0 - sx) * fx, dy + (y0 - sy) * fy, (x1 - x0) * fx, (y1 - y0) * fy,
                x0, y0, x1 - x0, y1 - y0, UnitPixel, NULL, NULL, NULL);
        }
        GdipDeleteGraphics(g);
        if (!d->memory)
            XFlush(dpy);
        result = 1;
    }
    pthread_mutex_unlock(&lock);
    return result;
}

int BitBlt(void *hdcDest, int x, int y, int width, int height, void *hdcSrc, int sx, int sy, uint32_t rop) {
    return StretchBlt(hdcDest, x, y, width, height, hdcSrc, sx, sy, width, height, rop);
}

/* Mono's widgets are not windows this OS knows: no capture, and a text box counts as one line. */
void *GetCapture(void) {
    return NULL;
}

int SendMessage(void *hWnd, int msg, int wParam, int lParam) {
    return msg == EM_GETLINECOUNT ? 1 : 0;
}

static void logLine(const char *format, ...) {
    static pthread_mutex_t logLock = PTHREAD_MUTEX_INITIALIZER;
    pthread_mutex_lock(&logLock);
    const char *path = getenv("TALBETO_DEVICE_LOG");
    FILE *f = path && *path ? fopen(path, "a") : NULL;
    va_list args;
    va_start(args, format);
    vfprintf(f ? f : stderr, format, args);
    va_end(args);
    fputc('\n', f ? f : stderr);
    if (f)
        fclose(f);
    pthread_mutex_unlock(&logLock);
}

/* A wave file in memory is as long as its RIFF header says. */
int PlaySound(const void *sound, void *hmod, int flags) {
    const uint8_t *p = sound;
    if (!sound)
        return 1;
    if (!(flags & SND_MEMORY))
        logLine("PlaySound %s", (const char *)sound);
    else if (memcmp(p, "RIFF", 4) == 0)
        logLine("PlaySound memory %u bytes", (unsigned)(p[4] | p[5] << 8 | p[6] << 16 | (uint32_t)p[7] << 24) + 8);
    else
        logLine("PlaySound memory (no RIFF header)");
    return 1;
}

typedef struct { int16_t year, month, dayOfWeek, day, hour, minute, second, milliseconds; } SYSTEMTIME;

int SetSystemTime(const SYSTEMTIME *st) {
    logLine("SetSystemTime %04d-%02d-%02d %02d:%02d:%02d.%03d UTC (not set)",
        st->year, st->month, st->day, st->hour, st->minute, st->second, st->milliseconds);
    return 1;
}

static void utf16ToUtf8(const uint16_t *s, char *out, size_t size) {
    size_t n = 0;
    for (; s && *s && n + 4 < size; s++) {
        uint32_t c = *s;
        if (c >= 0xD800 && c < 0xDC00 && s[1] >= 0xDC00 && s[1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (*++s - 0xDC00);
        if (c < 0x80) {
            out[n++] = c;
        } else if (c < 0x800) {
            out[n++] = 0xC0 | c >> 6;
            out[n++] = 0x80 | (c & 0x3F);
        } else if (c < 0x10000) {
            out[n++] = 0xE0 | c >> 12;
            out[n++] = 0x80 | (c >> 6 & 0x3F);
            out[n++] = 0x80 | (c & 0x3F);
        } else {
            out[n++] = 0xF0 | c >> 18;
            out[n++] = 0x80 | (c >> 12 & 0x3F);
            out[n++] = 0x80 | (c >> 6 & 0x3F);
            out[n++] = 0x80 | (c & 0x3F);
        }
    }
    out[n] = 0;
}

/* The device's way to open Internet Explorer: nothing is started here, the request is logged. */
int CreateProcess(const uint16_t *imageName, const uint16_t *cmdLine, void *psaProcess, void *psaThread,
    int inheritHandles, int creationFlags, void *environment, void *curDir, void *startInfo, void *procInfo) {
    char image[1024], cmd[8192];
    utf16ToUtf8(imageName, image, sizeof image);
    utf16ToUtf8(cmdLine, cmd, sizeof cmd);
    logLine("CreateProcess %s %s", image, cmd);
    return 1;
}

/* The phone's unique id: 20 bytes hashed from this machine's id and the caller's application data. */
int GetDeviceUniqueID(const uint8_t *appData, uint32_t appDataSize, uint32_t version, uint8_t *output, uint32_t *outputSize) {
    char id[256] = "";
    FILE *f = fopen("/etc/machine-id", "r");
    if (!f || !fgets(id, sizeof id, f))
        gethostname(id, sizeof id);
    if (f)
        fclose(f);
    if (!appData || appDataSize < 8 || version != 1 || !outputSize)
        return 0x80070057; /* E_INVALIDARG */
    for (uint32_t i = 0; output && i < 20 && i < *outputSize; i++) {
        uint64_t h = 14695981039346656037ULL + i / 8;
        for (const char *c = id; *c && *c != '\n'; c++)
            h = (h ^ (uint8_t)*c) * 1099511628211ULL;
        for (uint32_t j = 0; j < appDataSize; j++)
            h = (h ^ appData[j]) * 1099511628211ULL;
        output[i] = h >> (i % 8 * 8);
    }
    *outputSize = 20;
    return 0;
}

typedef struct {
    uint32_t length, memoryLoad, totalPhys, availPhys, totalPageFile, availPageFile, totalVirtual, availVirtual;
} MEMORYSTATUS;

static uint32_t clampKb(unsigned long long kb) {
    return kb * 1024 > 0xFFFFFFFFULL ? 0xFFFFFFFF : (uint32_t)(kb * 1024);
}

/* From /proc/meminfo; like GlobalMemoryStatus on a large machine, sizes above 4 GB read as 4 GB. */
void GlobalMemoryStatus(MEMORYSTATUS *status) {
    unsigned long long total = 0, avail = 0, swapTotal = 0, swapFree = 0, value;
    char line[256], name[64];
    FILE *f = fopen("/proc/meminfo", "r");
    while (f && fgets(line, sizeof line, f)) {
        if (sscanf(line, "%63[^:]: %llu", name, &value) != 2)
            continue;
        if (!strcmp(name, "MemTotal"))
            total = value;
        else if (!strcmp(name, "MemAvailable"))
            avail = value;
        else if (!strcmp(name, "SwapTotal"))
            swapTotal = value;
        else if (!strcmp(name, "SwapFree"))
            swapFree = value;
    }
    if (f)
        fclose(f);
    status->length = sizeof(MEMORYSTATUS);
    status->memoryLoad = total ? (uint32_t)(100 - avail * 100 / total) : 0;
    status->totalPhys = clampKb(total);
    status->availPhys = clampKb(avail);
    status->totalPageFile = clampKb(swapTotal);
    status->availPageFile = clampKb(swapFree);
    status->totalVirtual = clampKb(total + swapTotal);
    status->availVirtual = clampKb(avail + swapFree);
}
