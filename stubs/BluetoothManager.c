/* Stand-in for BluetoothManager.dll, the Bluetooth radio and stack that 001 BluetoothSDK calls.
 * Built as libBluetoothManager.so (Mono finds it for "BluetoothManager.dll"). Its radio is always
 * ready; what it finds and hands out comes from the environment:
 *   BLUETOOTH_DEVICES  devices a discovery finds, "Name=AA:BB:CC:DD:EE:FF;Name2=..."
 *                      (unset or empty: it finds none)
 *   BLUETOOTH_PAIRING  "0" when the stack cannot pair (default: it can, with any passkey)
 *   BLUETOOTH_PORT     n of the port "COM<n>" that CreateSerialPort hands out (default 7) */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

enum { BTE_OK = 0, BTE_NOT_SUPPORTED = 5, BTE_NOT_INITIALIZED = 7, BTE_ALREADY_INITIALIZED = 8,
       BTE_DEVICE_NOT_FOUND = 12, BTE_ALREADY_PAIRED = 13, BTE_NOT_CONNECTED = 18, BTE_INVALID_ARGUMENT = 3 };
enum { BTCAP_MULTIPLE_CONNECTIONS = 1, BTCAP_SUPPORTS_PAIRING = 2 };

#pragma pack(push, 2)
typedef struct {
    unsigned char Address[6];
    char Name[248];
    unsigned char DeviceClass[3];
    int Connected;
    int Paired;
    char reserved[2];
} BTDEVICE;
#pragma pack(pop)

#define MAX_DEVICES 16
static BTDEVICE devices[MAX_DEVICES];
static int device_count, cursor, started;
static unsigned int parameters[5];

static const char *setting(const char *name, const char *fallback)
{
    const char *value = getenv(name);
    return value && *value ? value : fallback;
}

static int pairing_supported(void) { return strcmp(setting("BLUETOOTH_PAIRING", "1"), "0") != 0; }

static BTDEVICE *find(const unsigned char *address)
{
    for (int i = 0; address && i < device_count; i++)
        if (memcmp(devices[i].Address, address, 6) == 0)
            return &devices[i];
    return NULL;
}

int Startup(void) { if (started) return BTE_ALREADY_INITIALIZED; started = 1; return BTE_OK; }
int Shutdown(void) { if (!started) return BTE_NOT_INITIALIZED; started = 0; return BTE_OK; }
int IsBluetoothReady(void) { return BTE_OK; }

int QueryCapability(int capability)
{
    if (capability == BTCAP_SUPPORTS_PAIRING && pairing_supported())
        return BTE_OK;
    return BTE_NOT_SUPPORTED;
}

int GetParameter(int param, unsigned int *value, unsigned int *size)
{
    if (param < 0 || param > 4 || !value || !size || *size < sizeof(unsigned int))
        return BTE_INVALID_ARGUMENT;
    *value = parameters[param];
    *size = sizeof(unsigned int);
    return BTE_OK;
}

int SetParameter(int param, const unsigned int *value, unsigned int size)
{
    if (param < 0 || param > 4 || !value || size < sizeof(unsigned int))
        return BTE_INVALID_ARGUMENT;
    parameters[param] = *value;
    return BTE_OK;
}

/* Reads BLUETOOTH_DEVICES afresh; a device seen before keeps its paired and connected state. */
int DeviceDiscovery(int timeout)
{
    char list[4096];
    BTDEVICE found[MAX_DEVICES];
    int count = 0;
    (void)timeout;
    snprintf(list, sizeof list, "%s", setting("BLUETOOTH_DEVICES", ""));
    for (char *entry = strtok(list, ";"); entry && count < MAX_DEVICES; entry = strtok(NULL, ";")) {
        char *address = strrchr(entry, '=');
        unsigned int a[6];
        if (!address || sscanf(address + 1, "%x:%x:%x:%x:%x:%x", &a[0], &a[1], &a[2], &a[3], &a[4], &a[5]) != 6)
            continue;
        *address = '\0';
        BTDEVICE *d = &found[count++];
        memset(d, 0, sizeof *d);
        for (int i = 0; i < 6; i++)
            d->Address[i] = (unsigned char)a[i];
        snprintf(d->Name, sizeof d->Name, "%s", entry);
        d->DeviceClass[1] = 0x09; /* major class: health */
        BTDEVICE *known = find(d->Address);
        if (known) {
            d->Paired = known->Paired;
            d->Connected = known->Connected;
        }
    }
    memcpy(devices, found, sizeof(BTDEVICE) * count);
    device_count = count;
    cursor = 0;
    return count ? BTE_OK : BTE_DEVICE_NOT_FOUND;
}

int GetFirstDevice(BTDEVICE *device)
{
    cursor = 0;
    if (!device || cursor >= device_count)
        return BTE_DEVICE_NOT_FOUND;
    *device = devices[cursor];
    return BTE_OK;
}

int GetNextDevice(BTDEVICE *device)
{
    if (!device || cursor + 1 >= device_count)
        return BTE_DEVICE_NOT_FOUND;
    *device = devices[++cursor];
    return BTE_OK;
}

int GetDevice(const unsigned char *address, BTDEVICE *device)
{
    BTDEVICE *d = find(address);
    if (!d || !device)
        return BTE_DEVICE_NOT_FOUND;
    *device = *d;
    return BTE_OK;
}

int PairDevice(const unsigned char *address, const char *passkey)
{
    BTDEVICE *d = find(address);
    (void)passkey;
    if (!pairing_supported())
        return BTE_NOT_SUPPORTED;
    if (!d)
        return BTE_DEVICE_NOT_FOUND;
    if (d->Paired)
        return BTE_ALREADY_PAIRED;
    d->Paired = 1;
    return BTE_OK;
}

int UnpairDevice(const unsigned char *address)
{
    BTDEVICE *d = find(address);
    if (!d)
        return BTE_DEVICE_NOT_FOUND;
    d->Paired = 0;
    return BTE_OK;
}

/* Writes "COM<n>", six characters at most, as the caller's buffer allows. */
int CreateSerialPort(const unsigned char *address, char *port)
{
    BTDEVICE *d = find(address);
    if (!d)
        return BTE_DEVICE_NOT_FOUND;
    if (!port)
        return BTE_INVALID_ARGUMENT;
    snprintf(port, 7, "COM%d", atoi(setting("BLUETOOTH_PORT", "7")));
    d->Connected = 1;
    return BTE_OK;
}

int RemoveSerialPort(const unsigned char *address)
{
    BTDEVICE *d = find(address);
    if (!d)
        return BTE_DEVICE_NOT_FOUND;
    if (!d->Connected)
        return BTE_NOT_CONNECTED;
    d->Connected = 0;
    return BTE_OK;
}
