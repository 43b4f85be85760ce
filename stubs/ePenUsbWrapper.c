/*
 * ePenUsbWrapper.c: a plain stand-in for the maker's native ePenUsbWrapper.dll and the pen
 * device behind it, neither of which can be had here. It exports the functions that
 * src/ePenController.cs imports. The device is described by a text file, read afresh by each
 * call that needs it: the path in EPEN_DEVICE, else ePenDevice.txt in the working directory.
 *   device NAME VID PID TYPE WIDTH HEIGHT   a USB device that is plugged in (VID, PID in hex,
 *                                           TYPE the eDeviceType number)
 *   report B0 B1 ...                        a report the device sends (up to 62 bytes in hex)
 * Other lines are ignored. Commands sent to the device are printed to stdout and go no further.
 */
#include <pthread.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define REPORT_SIZE 62
#define NAME_SIZE 260

typedef void (*DataCallBack)(unsigned char *byteArray, int nValue, void *pValue);

typedef struct
{
    char szDevPath[NAME_SIZE];
    char szDevName[NAME_SIZE];
    unsigned short nVendorNum;
    unsigned short nProductNum;
} USB_INFO;

#pragma pack(push, 1)
typedef struct
{
    char szDevName[NAME_SIZE];
    int type;
} DEVICE_INFO;
#pragma pack(pop)

typedef struct
{
    char name[NAME_SIZE];
    unsigned int vid;
    unsigned int pid;
    int type;
    int width;
    int height;
} DEVICE;

static DataCallBack g_callback;
static void *g_context;
static int g_deviceType;
static int g_open;
static DEVICE g_device;
static pthread_t g_reportThread;

static FILE *open_device_file(void)
{
    const char *path = getenv("EPEN_DEVICE");
    return fopen(path != NULL ? path : "ePenDevice.txt", "r");
}

/* Reads the device lines of the given type (-1 for any). The one at index goes into out. Returns
 * how many such lines were read, which is index + 1 when the one at index exists. */
static int read_devices(int index, int type, DEVICE *out)
{
    char line[1024];
    DEVICE device;
    int count = 0;
    FILE *file = open_device_file();
    if (file == NULL)
    {
        return 0;
    }
    while (fgets(line, sizeof line, file) != NULL)
    {
        if (sscanf(line, "device %259s %x %x %d %d %d", device.name, &device.vid, &device.pid,
                   &device.type, &device.width, &device.height) != 6)
        {
            continue;
        }
        if (type >= 0 && device.type != type)
        {
            continue;
        }
        if (count++ == index)
        {
            *out = device;
            break;
        }
    }
    fclose(file);
    return count;
}

/* Hands each report line, in file order, to the callback as a zero-padded 62-byte buffer. */
static void *send_reports(void *unused)
{
    char line[1024];
    char word[16];
    unsigned char report[REPORT_SIZE];
    FILE *file = open_device_file();
    (void)unused;
    if (file == NULL)
    {
        return NULL;
    }
    while (fgets(line, sizeof line, file) != NULL)
    {
        const char *p = line;
        unsigned int value;
        int used;
        int n = 0;
        if (sscanf(p, "%15s%n", word, &used) != 1 || strcmp(word, "report") != 0)
        {
            continue;
        }
        p += used;
        memset(report, 0, sizeof report);
        while (n < REPORT_SIZE && sscanf(p, "%x%n", &value, &used) == 1)
        {
            report[n++] = (unsigned char)value;
            p += used;
        }
        g_callback(report, REPORT_SIZE, g_context);
    }
    fclose(file);
    return NULL;
}

static void say(const char *format, ...)
{
    va_list args;
    va_start(args, format);
    printf("ePenUsbWrapper: ");
    vprintf(format, args);
    printf("\n");
    fflush(stdout);
    va_end(args);
}

void ConnectInitialize(int nDeviceType, DataCallBack pCallBack, void *pContext)
{
    g_deviceType = nDeviceType;
    g_callback = pCallBack;
    g_context = pContext;
}

int ConnectOpen(void)
{
    if (read_devices(0, g_deviceType, &g_device) < 1)
    {
        return -1;
    }
    g_open = 1;
    pthread_create(&g_reportThread, NULL, send_reports, NULL);
    return 0;
}

void ConnectDispose(void)
{
    if (g_open)
    {
        pthread_join(g_reportThread, NULL);
        g_open = 0;
    }
}

int IsConnected(void)
{
    return g_open;
}

int GetDeviceCount(void)
{
    return read_devices(-1, -1, NULL);
}

int GetDeviceInfo(int i, USB_INFO *usbinfo)
{
    DEVICE device;
    if (read_devices(i, -1, &device) <= i)
    {
        return 0;
    }
    memset(usbinfo, 0, sizeof *usbinfo);
    strncpy(usbinfo->szDevName, device.name, NAME_SIZE - 1);
    usbinfo->nVendorNum = (unsigned short)device.vid;
    usbinfo->nProductNum = (unsigned short)device.pid;
    return 1;
}

int GetDeviceInfo2(int i, DEVICE_INFO *devInfo)
{
    DEVICE device;
    if (read_devices(i, -1, &device) <= i)
    {
        return 0;
    }
    memset(devInfo, 0, sizeof *devInfo);
    strncpy(devInfo->szDevName, device.name, NAME_SIZE - 1);
    devInfo->type = device.type;
    return 1;
}

int Width(void)
{
    return g_open ? g_device.width : 0;
}

int Height(void)
{
    return g_open ? g_device.height : 0;
}

void Send(int pCmdId) { say("Send %d", pCmdId); }
void Update(const char *strFileNameMcu, const char *strFileNameBle, void *pVersion) { say("Update %s %s %p", strFileNameMcu, strFileNameBle, pVersion); }
void SetConfig(int nCustumNum, int nClassNum, int nDeviceNum) { say("SetConfig %d %d %d", nCustumNum, nClassNum, nDeviceNum); }
void ConnectSlave(int nID) { say("ConnectSlave %d", nID); }
void SetSlaveName(const char *slaveName) { say("SetSlaveName %s", slaveName); }
void SetIsHorizontal(int bHorizontal) { say("SetIsHorizontal %d", bHorizontal); }
void Rotate(int nAngle) { say("Rotate %d", nAngle); }
void SetOptimizeStatus(int bOptimize) { say("SetOptimizeStatus %d", bOptimize); }
void SetPenWidth(float fPenWidth) { say("SetPenWidth %g", fPenWidth); }
void SetPressStatus(int bPress) { say("SetPressStatus %d", bPress); }
void SetPage(int nPage) { say("SetPage %d", nPage); }
void SetPointDelay(float delay) { say("SetPointDelay %g", delay); }
void SetPointDamping(float damping) { say("SetPointDamping %g", damping); }
void SetKey(const char *key) { say("SetKey %s", key); }
void SetClassSSID(const char *ssid, int len) { say("SetClassSSID %s %d", ssid, len); }
void SetClassPwd(const char *pwd, int len) { say("SetClassPwd %s %d", pwd, len); }
void SetStudentID(const char *id, int len) { say("SetStudentID %s %d", id, len); }
