/*
 * downlib.c - the memory routines of downlib.h, Cortex-M3/M4 (STM32).
 */
#include <stdint.h>
#include "downlib.h"
#include "downc.h"

int32_t _stl_flag = 0;

void _stl_reset_status(void)
{
    _stl_flag &= ~0x7C;
}

void _bitset(uint32_t* p, int32_t n)
{
    for (; n > 0; n--) *p++ = 1;
}

void _bitrst(uint32_t* p, int32_t n)
{
    for (; n > 0; n--) *p++ = 0;
}

int16_t _get_bword(uint32_t* p, int32_t n)
{
    return (int16_t)_get_bdword(p, n > 16 ? 16 : n);
}

int32_t _get_bdword(uint32_t* p, int32_t n)
{
    uint32_t v = 0;
    int32_t i;
    for (i = 0; i < n && i < 32; i++)
        if (p[i]) v |= (1u << i);
    return (int32_t)v;
}

void _set_bword(uint32_t* p, int32_t n, int16_t v)
{
    _set_bdword(p, n > 16 ? 16 : n, (int32_t)(uint16_t)v);
}

void _set_bdword(uint32_t* p, int32_t n, int32_t v)
{
    int32_t i;
    for (i = 0; i < n && i < 32; i++)
        p[i] = ((uint32_t)v >> i) & 1u;
}

uint8_t _get_wbit(int16_t* p, int32_t b)
{
    return (uint8_t)((p[b >> 4] >> (b & 15)) & 1);
}

void _set_wbit(int16_t* p, int32_t b, int32_t v)
{
    if (v) p[b >> 4] |= (int16_t)(1 << (b & 15));
    else p[b >> 4] &= (int16_t)~(1 << (b & 15));
}

void _xchw(int16_t* a, int16_t* b)
{
    int16_t t = *a; *a = *b; *b = t;
}

void _xchd(int32_t* a, int32_t* b)
{
    int32_t t = *a; *a = *b; *b = t;
}

void _xchf(float* a, float* b)
{
    float t = *a; *a = *b; *b = t;
}

void _xch_bword_to_word(uint32_t* p, int32_t n, int16_t* w)
{
    int16_t t = _get_bword(p, n);
    _set_bword(p, n, *w);
    *w = t;
}

void _xch_bword_to_bword(uint32_t* p1, int32_t n1, uint32_t* p2, int32_t n2)
{
    int16_t t = _get_bword(p1, n1);
    _set_bword(p1, n1, _get_bword(p2, n2));
    _set_bword(p2, n2, t);
}

void _xchd_bdword_to_dword(uint32_t* p, int32_t n, int32_t* w)
{
    int32_t t = _get_bdword(p, n);
    _set_bdword(p, n, *w);
    *w = t;
}

void _xchd_bdword_to_bdword(uint32_t* p1, int32_t n1, uint32_t* p2, int32_t n2)
{
    int32_t t = _get_bdword(p1, n1);
    _set_bdword(p1, n1, _get_bdword(p2, n2));
    _set_bdword(p2, n2, t);
}

void _mvwblk(int16_t* s, int16_t* d, int32_t n)
{
    int32_t i;
    if (d < s) for (i = 0; i < n; i++) d[i] = s[i];
    else for (i = n - 1; i >= 0; i--) d[i] = s[i];
}

void _mvdblk(int32_t* s, int32_t* d, int32_t n)
{
    int32_t i;
    if (d < s) for (i = 0; i < n; i++) d[i] = s[i];
    else for (i = n - 1; i >= 0; i--) d[i] = s[i];
}

void _fmovw(int16_t v, int16_t* d, int32_t n)
{
    for (; n > 0; n--) *d++ = v;
}

void _fmovd(int32_t v, int32_t* d, int32_t n)
{
    for (; n > 0; n--) *d++ = v;
}

/* The shifts work on bit i of a source or destination through these two. */
static int32_t wbit_get(int16_t* p, int32_t b) { return (p[b >> 4] >> (b & 15)) & 1; }
static void wbit_set(int16_t* p, int32_t b, int32_t v) { _set_wbit(p, b, v); }

void _bitshl(uint32_t* s, uint32_t* d, int32_t n1, int32_t n2)
{
    int32_t i;
    if (n2 > n1) n2 = n1;
    for (i = n1 - 1; i >= n2; i--) d[i] = d[i - n2];
    for (i = 0; i < n2; i++) d[i] = s[i];
}

void _bitshr(uint32_t* s, uint32_t* d, int32_t n1, int32_t n2)
{
    int32_t i;
    if (n2 > n1) n2 = n1;
    for (i = 0; i < n1 - n2; i++) d[i] = d[i + n2];
    for (i = 0; i < n2; i++) d[n1 - n2 + i] = s[i];
}

void _shl_wbit_to_wbit(int16_t* sp, int32_t sb, int16_t* dp, int32_t db, int32_t n1, int32_t n2)
{
    int32_t i;
    if (n2 > n1) n2 = n1;
    for (i = n1 - 1; i >= n2; i--) wbit_set(dp, db + i, wbit_get(dp, db + i - n2));
    for (i = 0; i < n2; i++) wbit_set(dp, db + i, wbit_get(sp, sb + i));
}

void _shr_wbit_to_wbit(int16_t* sp, int32_t sb, int16_t* dp, int32_t db, int32_t n1, int32_t n2)
{
    int32_t i;
    if (n2 > n1) n2 = n1;
    for (i = 0; i < n1 - n2; i++) wbit_set(dp, db + i, wbit_get(dp, db + i + n2));
    for (i = 0; i < n2; i++) wbit_set(dp, db + n1 - n2 + i, wbit_get(sp, sb + i));
}

void _shl_wbit_to_bit(int16_t* sp, int32_t sb, uint32_t* d, int32_t n1, int32_t n2)
{
    int32_t i;
    if (n2 > n1) n2 = n1;
    for (i = n1 - 1; i >= n2; i--) d[i] = d[i - n2];
    for (i = 0; i < n2; i++) d[i] = wbit_get(sp, sb + i);
}

void _shr_wbit_to_bit(int16_t* sp, int32_t sb, uint32_t* d, int32_t n1, int32_t n2)
{
    int32_t i;
    if (n2 > n1) n2 = n1;
    for (i = 0; i < n1 - n2; i++) d[i] = d[i + n2];
    for (i = 0; i < n2; i++) d[n1 - n2 + i] = wbit_get(sp, sb + i);
}

void _shl_bit_to_wbit(uint32_t* s, int16_t* dp, int32_t db, int32_t n1, int32_t n2)
{
    int32_t i;
    if (n2 > n1) n2 = n1;
    for (i = n1 - 1; i >= n2; i--) wbit_set(dp, db + i, wbit_get(dp, db + i - n2));
    for (i = 0; i < n2; i++) wbit_set(dp, db + i, s[i] != 0);
}

void _shr_bit_to_wbit(uint32_t* s, int16_t* dp, int32_t db, int32_t n1, int32_t n2)
{
    int32_t i;
    if (n2 > n1) n2 = n1;
    for (i = 0; i < n1 - n2; i++) wbit_set(dp, db + i, wbit_get(dp, db + i + n2));
    for (i = 0; i < n2; i++) wbit_set(dp, db + n1 - n2 + i, s[i] != 0);
}

void _crst(int16_t start, int16_t count)
{
    int32_t i;
    for (i = start; i < start + count; i++)
    {
        CBit[i] = 0;
        if (i < 200) CVWord[i] = 0;
        else CVDoubleWord[i - 200] = 0;
    }
}

void _trst(int16_t start, int16_t count)
{
    int32_t i;
    for (i = start; i < start + count; i++)
    {
        TBit[i] = 0;
        TVWord[i] = 0;
    }
}
