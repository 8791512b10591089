/*
 * Stand-in for the maker's native BTTool.Dll, which can't be had here. It holds the one function
 * that BTUtil imports: the POSIX cksum CRC of a file, the first number `cksum FILE` prints.
 * The GaldeTix build compiles it into its output as libBTTool.Dll.so, the name Mono looks for.
 */
#include <stdio.h>
#include <stdint.h>

static uint32_t crc_step(uint32_t crc, unsigned int byte)
{
    int bit;
    crc ^= (uint32_t)byte << 24;
    for (bit = 0; bit < 8; bit++)
    {
        crc = (crc & 0x80000000u) ? (crc << 1) ^ 0x04C11DB7u : crc << 1;
    }
    return crc;
}

/* The CRC takes the file's bytes, then its byte count, lowest byte first; -1 when the file can't be opened. */
long long GetPOSIX_CRC_FromFile(const char *file)
{
    uint32_t crc = 0;
    uint64_t length = 0;
    int c;
    FILE *f = fopen(file, "rb");
    if (f == NULL)
    {
        return -1;
    }
    while ((c = fgetc(f)) != EOF)
    {
        crc = crc_step(crc, (unsigned int)c);
        length++;
    }
    fclose(f);
    for (; length != 0; length >>= 8)
    {
        crc = crc_step(crc, (unsigned int)(length & 0xff));
    }
    return (long long)(uint32_t)~crc;
}
