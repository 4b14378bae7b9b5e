/*
 * Stand-in for the native V9 SDK and the access controllers it talks to; neither can be had
 * on this machine. Built as lib__Internal.so, which .NET on Linux loads for "__Internal".
 * Lines, controllers and their tables are kept in memory; no byte goes to a socket or a port.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define TABLE_SIZE 4096

typedef struct table
{
    int id;
    uint8_t bytes[TABLE_SIZE];
    struct table *next;
} table;

typedef struct controller
{
    uint8_t address;
    table *tables;
    struct controller *next;
} controller;

typedef struct line
{
    int id;
    controller *controllers;
    uint8_t *reply;
    uint8_t *transmit;
    int transmitLength;
    struct line *next;
} line;

static line *lines;
static int lastLineId;

static const char version[] = "V9 SDK stand-in 1.0";

void PrintVersion(void)
{
    printf("%s\n", version);
    fflush(stdout);
}

const char *V9SDKGetVersion(void)
{
    return version;
}

static int open_line(const char *name)
{
    if (name == NULL || name[0] == '\0')
    {
        return -1;
    }
    line *l = calloc(1, sizeof(line));
    l->id = ++lastLineId;
    l->next = lines;
    lines = l;
    return l->id;
}

int V9SDKCommunicationSocketOpen(const char *hostName, uint16_t port, uint16_t readTimeout, int spider)
{
    return open_line(hostName);
}

int V9SDKCommunicationSocketOpenWithKey(const char *hostName, uint16_t port, uint16_t readTimeout, int spider,
                                        const void *commKey)
{
    return open_line(hostName);
}

int V9SDKCommunicationSerialOpen(const char *portName, uint32_t baudRate, uint8_t parity, uint8_t stopBits,
                                 uint16_t readTimeout)
{
    return open_line(portName);
}

int V9SDKCommunicationSerialOpenWithKey(const char *portName, uint32_t baudRate, uint8_t parity, uint8_t stopBits,
                                        uint16_t readTimeout, const void *commKey)
{
    return open_line(portName);
}

void V9SDKCommunicationSocketClose(int commLineId)
{
    for (line **p = &lines; *p != NULL; p = &(*p)->next)
    {
        line *l = *p;
        if (l->id != commLineId)
        {
            continue;
        }
        *p = l->next;
        while (l->controllers != NULL)
        {
            controller *c = l->controllers;
            l->controllers = c->next;
            while (c->tables != NULL)
            {
                table *t = c->tables;
                c->tables = t->next;
                free(t);
            }
            free(c);
        }
        free(l->reply);
        free(l->transmit);
        free(l);
        return;
    }
}

static line *find_line(int commLineId)
{
    line *l = lines;
    while (l != NULL && l->id != commLineId)
    {
        l = l->next;
    }
    return l;
}

static controller *find_controller(line *l, uint8_t address)
{
    controller *c = l->controllers;
    while (c != NULL && c->address != address)
    {
        c = c->next;
    }
    return c;
}

/* 0 when the line is open and the controller added, else the SDK's error result. */
static int check(int commLineId, uint8_t address)
{
    line *l = find_line(commLineId);
    if (l == NULL)
    {
        return -1;
    }
    return find_controller(l, address) == NULL ? -2 : 0;
}

static void copy_to(uint8_t **buffer, const uint8_t *data, uint64_t length)
{
    free(*buffer);
    *buffer = malloc(length > 0 ? length : 1);
    memcpy(*buffer, data, length);
}

int V9SDKAddController(int commLineId, uint8_t controllerAddress)
{
    line *l = find_line(commLineId);
    if (l == NULL)
    {
        return -1;
    }
    if (find_controller(l, controllerAddress) == NULL)
    {
        controller *c = calloc(1, sizeof(controller));
        c->address = controllerAddress;
        c->next = l->controllers;
        l->controllers = c;
    }
    return 0;
}

uint8_t *V9SDKGetReplyData(int commLineId)
{
    line *l = find_line(commLineId);
    return l == NULL ? NULL : l->reply;
}

uint8_t *V9SDKGetTransmitData(int commLineId)
{
    line *l = find_line(commLineId);
    return l == NULL ? NULL : l->transmit;
}

int V9SDKGetTransmitDataLength(int commLineId)
{
    line *l = find_line(commLineId);
    return l == NULL ? -1 : l->transmitLength;
}

void V9SDKSetRecieveData(int commLineId, uint32_t controllerAddress, uint64_t dataLength, const uint8_t *data)
{
    line *l = find_line(commLineId);
    if (l != NULL)
    {
        copy_to(&l->reply, data, dataLength);
    }
}

int V9SDKPing(int commLineId)
{
    line *l = find_line(commLineId);
    if (l == NULL)
    {
        return -1;
    }
    int count = 0;
    for (controller *c = l->controllers; c != NULL; c = c->next)
    {
        count++;
    }
    return count;
}

int V9SDKPingProtocolReaders(int commLineId, uint8_t address)
{
    return check(commLineId, address);
}

int V9SDKExecuteFunction(int commLineId, uint8_t controllerAddress, uint8_t reader, int funct, uint8_t param)
{
    return check(commLineId, controllerAddress);
}

int V9SDKSetCounter(int commLineId, uint8_t controllerAddress, uint8_t param, uint8_t counterId, int64_t counterValue)
{
    return check(commLineId, controllerAddress);
}

/* The table's bytes at offsetAddress when the range fits, else NULL with the error in *result. */
static uint8_t *table_range(int commLineId, uint8_t controllerAddress, int tableId, uint64_t offsetAddress,
                            uint64_t dataLength, int *result)
{
    *result = check(commLineId, controllerAddress);
    if (*result != 0)
    {
        return NULL;
    }
    if (offsetAddress > TABLE_SIZE || dataLength > TABLE_SIZE - offsetAddress)
    {
        *result = -3;
        return NULL;
    }
    controller *c = find_controller(find_line(commLineId), controllerAddress);
    table *t = c->tables;
    while (t != NULL && t->id != tableId)
    {
        t = t->next;
    }
    if (t == NULL)
    {
        t = calloc(1, sizeof(table));
        t->id = tableId;
        t->next = c->tables;
        c->tables = t;
    }
    return t->bytes + offsetAddress;
}

int64_t V9SDKReadTable(int commLineId, uint8_t controllerAddress, int table, uint64_t offsetAddress,
                       uint64_t dataLength, uint16_t atr, uint8_t param)
{
    int result;
    uint8_t *bytes = table_range(commLineId, controllerAddress, table, offsetAddress, dataLength, &result);
    if (bytes == NULL)
    {
        return result;
    }
    copy_to(&find_line(commLineId)->reply, bytes, dataLength);
    return (int64_t)dataLength;
}

int V9SDKWriteTable(int commLineId, uint8_t controllerAddress, int table, uint64_t offsetAddress,
                    uint64_t dataLength, const uint8_t *data, uint16_t atr, uint8_t param)
{
    int result;
    uint8_t *bytes = table_range(commLineId, controllerAddress, table, offsetAddress, dataLength, &result);
    if (bytes == NULL)
    {
        return result;
    }
    memcpy(bytes, data, dataLength);
    line *l = find_line(commLineId);
    copy_to(&l->transmit, data, dataLength);
    l->transmitLength = (int)dataLength;
    return 0;
}

int V9SDKReWriteTable(int commLineId, uint8_t controllerAddress, int table, uint64_t offsetAddress,
                      uint64_t dataLength, const uint8_t *data, uint16_t atr, uint8_t param)
{
    return V9SDKWriteTable(commLineId, controllerAddress, table, offsetAddress, dataLength, data, atr, param);
}
