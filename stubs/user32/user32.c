/* Stand-in for Windows' user32 raw-input calls (not available under Mono): the seven functions
 * 007's InputDevice imports, built as libuser32.so. There is no raw-input device: registering
 * succeeds, the device list is empty and no input or key state is reported. */
#include <stddef.h>
#include <string.h>

unsigned int GetRawInputDeviceList(void *list, unsigned int *count, unsigned int size)
{
    *count = 0;
    return 0;
}

unsigned int GetRawInputDeviceInfo(void *device, unsigned int command, void *data, unsigned int *size)
{
    *size = 0;
    return 0;
}

int RegisterRawInputDevices(const void *devices, unsigned int count, unsigned int size)
{
    return 1;
}

unsigned int GetRawInputData(void *input, unsigned int command, void *data, unsigned int *size, unsigned int headerSize)
{
    if (data != NULL)
    {
        return (unsigned int)-1;
    }
    *size = 0;
    return 0;
}

int GetKeyboardState(unsigned char *state)
{
    memset(state, 0, 256);
    return 1;
}

short GetKeyState(int key)
{
    return 0;
}

int ToAscii(int key, int scanCode, const unsigned char *state, unsigned char *chars, int flags)
{
    return 0;
}
