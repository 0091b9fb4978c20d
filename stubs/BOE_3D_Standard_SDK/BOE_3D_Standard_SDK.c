/*
 * Stand-in for the 3D display maker's SDK, BOE_3D_Standard_SDK.dll, which drives its 3D screens
 * and cannot be had here. Only the functions that BOE_API calls through BOE_Service_Base.
 * The attached screens come from BOE_3D_Standard_SDK_screens.txt beside this library, one per
 * line: id, index, 1 for a 3D screen or 0 for a 2D one, and a name to the end of the line.
 * Built by the test project as BOE_3D_Standard_SDK.dll (an ELF library under the name the code
 * imports).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#pragma pack(push, 1)
typedef struct
{
    int index;
    int left;
    int right;
    int top;
    int bottom;
    unsigned char is3dscreen;
    char dispalyName[256];
} BOE_ScreenInfo;
#pragma pack(pop)

typedef struct
{
    char id[256];
    int index;
    int is3d;
    char name[256];
} Screen;

enum { ONLY_3D = 0, ONLY_2D = 1, ALL = 2, MAX_SCREENS = 16 };

static int g_3d_mode = 0;
static int g_interlace[MAX_SCREENS];

/* Reads the screens file beside this library; returns how many screens it lists. */
static int read_screens(Screen *screens)
{
    Dl_info info;
    char path[4096];
    if (!dladdr((void *)read_screens, &info) || !info.dli_fname)
        return 0;
    snprintf(path, sizeof path, "%s", info.dli_fname);
    char *slash = strrchr(path, '/');
    size_t dir = slash ? (size_t)(slash + 1 - path) : 0;
    snprintf(path + dir, sizeof path - dir, "BOE_3D_Standard_SDK_screens.txt");

    FILE *file = fopen(path, "r");
    if (!file)
        return 0;
    int count = 0;
    char line[600];
    while (count < MAX_SCREENS && fgets(line, sizeof line, file))
    {
        Screen *s = &screens[count];
        s->name[0] = '\0';
        if (sscanf(line, "%255s %d %d %255[^\r\n]", s->id, &s->index, &s->is3d, s->name) >= 3)
            count++;
    }
    fclose(file);
    return count;
}

int BOE_3D_InitSDK(const char *logPath, int logLevel, int isStartTray) { return 1; }
int BOE_3D_SetPredictCameraFPS(float value) { return 1; }
int BOE_3D_SetPredictionDelay(int value) { return 1; }
int BOE_3D_InitGlobalInterlace(void) { return 1; }
int BOE_3D_GlobalInterlaceSetGpuType(int gpuType) { return 1; }

int BOE_3D_GlobalInterlaceOnOff(int screenIndex, int isOpen)
{
    if (screenIndex < 0 || screenIndex >= MAX_SCREENS)
        return 0;
    g_interlace[screenIndex] = isOpen;
    return 1;
}

int BOE_3D_Set3DMode(int isOpen)
{
    g_3d_mode = isOpen;
    return 1;
}

int BOE_3D_GetScreen3DMode(void) { return g_3d_mode ? 1 : 0; }

/* The ids of the screens whose id contains one of the filters and that fit the filter type, as
 * one block (pointers, then the strings) that BOE_3D_DisposePtr frees. */
char **BOE_3D_GetScreenList(const char **filter, int filterCount, int *screenCount, int filterType)
{
    Screen screens[MAX_SCREENS];
    int total = read_screens(screens);
    const Screen *found[MAX_SCREENS];
    size_t textSize = 0;
    *screenCount = 0;
    for (int i = 0; i < total; i++)
    {
        if ((filterType == ONLY_3D && !screens[i].is3d) || (filterType == ONLY_2D && screens[i].is3d))
            continue;
        for (int f = 0; f < filterCount; f++)
        {
            if (strstr(screens[i].id, filter[f]))
            {
                found[(*screenCount)++] = &screens[i];
                textSize += strlen(screens[i].id) + 1;
                break;
            }
        }
    }

    char **list = malloc(*screenCount * sizeof(char *) + textSize + 1);
    char *text = (char *)(list + *screenCount);
    for (int i = 0; i < *screenCount; i++)
    {
        list[i] = strcpy(text, found[i]->id);
        text += strlen(found[i]->id) + 1;
    }
    return list;
}

void BOE_3D_DisposePtr(void *ptr, int type) { free(ptr); }

int BOE_3D_GetScreenInfo(const char *deviceId, BOE_ScreenInfo *screenInfo)
{
    Screen screens[MAX_SCREENS];
    int total = read_screens(screens);
    for (int i = 0; i < total; i++)
    {
        if (strcmp(screens[i].id, deviceId) == 0)
        {
            memset(screenInfo, 0, sizeof *screenInfo);
            screenInfo->index = screens[i].index;
            screenInfo->is3dscreen = (unsigned char)screens[i].is3d;
            snprintf(screenInfo->dispalyName, sizeof screenInfo->dispalyName, "%s", screens[i].name);
            return 1;
        }
    }
    return 0;
}
