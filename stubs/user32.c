/* Stand-in for Windows' user32.dll, built as libuser32.so beside wp.exe, where
 * Mono looks for user32.dll. It holds only keybd_event, which Form1 calls to
 * press F15. Linux has no such call, so each key event is reported as one line,
 * appended to the file named by the environment variable STUB_LOG, or written
 * to stderr when that is unset. */
#include <stdio.h>
#include <stdlib.h>

void keybd_event(unsigned char bVk, unsigned char bScan, int dwFlags, int dwExtraInfo)
{
    const char *path = getenv("STUB_LOG");
    FILE *out = path ? fopen(path, "a") : stderr;

    (void)dwExtraInfo;
    if (out == NULL)
    {
        return;
    }
    fprintf(out, "keybd_event vk=0x%02X scan=0x%02X flags=0x%04X\n", bVk, bScan, (unsigned int)dwFlags);
    if (out != stderr)
    {
        fclose(out);
    }
}
