/*
 * Stand-in for the AR glasses' device SDK, device_grabber.dll, which drives the glasses and
 * cannot be had here. Only the functions that AR_Glasses calls. Its files are its own, in
 * config/: device_g330_lib.json gives a device's starting display mode, volume and backlight;
 * device_config.json names the devices that a scan finds connected.
 * Built by the test project as device_grabber.dll (an ELF library under the name the code imports).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

enum { JSON_BUFFER_SIZE = 256 };

typedef struct
{
    int display_mode;
    int volume;
    int backlight;
} Master;

typedef void (*ScanResultCallback)(int hasConnected, const char *deviceJson);

/* The whole file as a string to free, or NULL when it cannot be read. */
static char *read_file(const char *path)
{
    FILE *file = fopen(path, "rb");
    if (!file)
        return NULL;
    fseek(file, 0, SEEK_END);
    long size = ftell(file);
    fseek(file, 0, SEEK_SET);
    char *text = malloc(size + 1);
    text[fread(text, 1, size, file)] = '\0';
    fclose(file);
    return text;
}

/* The integer after "key": in json, or fallback when the key is missing. */
static int json_int(const char *json, const char *key, int fallback)
{
    char quoted[64];
    snprintf(quoted, sizeof quoted, "\"%s\"", key);
    const char *at = strstr(json, quoted);
    if (!at || !(at = strchr(at + strlen(quoted), ':')))
        return fallback;
    return (int)strtol(at + 1, NULL, 10);
}

/* Writes {"data":value} into the caller's buffer. */
static int reply(char *json, int value)
{
    snprintf(json, JSON_BUFFER_SIZE, "{\"data\":%d}", value);
    return 0;
}

Master *device_master_create(const char *configDir)
{
    struct stat st;
    if (stat(configDir, &st) != 0 || !S_ISDIR(st.st_mode))
        return NULL;
    return calloc(1, sizeof(Master));
}

int device_master_init(Master *master, const char *deviceJson)
{
    char *text = read_file(deviceJson);
    if (!text)
        return 0;
    master->display_mode = json_int(text, "display_mode", 0);
    master->volume = json_int(text, "volume", 0);
    master->backlight = json_int(text, "backlight", 0);
    free(text);
    return 1;
}

/* Reports each device of the "devices" list of scanConfig as connected; 0 when it cannot be read. */
int device_master_auto_scan(Master *master, const char *scanConfig, ScanResultCallback cb)
{
    char *text = read_file(scanConfig);
    if (!text)
        return 0;
    char *list = strstr(text, "\"devices\"");
    list = list ? strchr(list, '[') : NULL;
    char *end = list ? strchr(list, ']') : NULL;
    char json[JSON_BUFFER_SIZE];
    for (char *name = list ? strchr(list, '"') : NULL; name && name < end; name = strchr(name, '"'))
    {
        char *close = strchr(name + 1, '"');
        if (!close)
            break;
        snprintf(json, sizeof json, "{\"device\":\"%.*s\"}", (int)(close - name - 1), name + 1);
        cb(1, json);
        name = close + 1;
    }
    free(text);
    return 1;
}

int device_master_get_display_mode(Master *master, char *json) { return reply(json, master->display_mode); }
int device_master_get_glass_volume(Master *master, char *json) { return reply(json, master->volume); }
int device_master_get_display_backlight(Master *master, char *json) { return reply(json, master->backlight); }

int device_master_set_display_mode(Master *master, unsigned char mode, char *json)
{
    master->display_mode = mode;
    return reply(json, mode);
}

short device_master_set_glass_volume(Master *master, unsigned char volume, char *json)
{
    master->volume = volume;
    return (short)reply(json, volume);
}

int device_master_set_display_backlight(Master *master, unsigned char backlight, char *json)
{
    master->backlight = backlight;
    return reply(json, backlight);
}

int device_master_close_all(Master *master) { return 0; }

int device_master_destroy(Master *master)
{
    free(master);
    return 0;
}
