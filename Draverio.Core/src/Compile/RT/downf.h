/*
 * downf.h - the types of the function block file, Cortex-M7 (RT).
 * A BIT, WORD, UWORD, DWORD, UDWORD or FLOAT argument of a block is a pointer
 * into PLC memory; the builder writes them as _BIT, _WORD, U_WORD, D_WORD,
 * UD_WORD and _FLOAT.
 */
#ifndef DOWNF_H
#define DOWNF_H

#include <stdint.h>

typedef uint8_t* _BIT;
typedef int16_t* _WORD;
typedef uint16_t* U_WORD;
typedef int32_t* D_WORD;
typedef uint32_t* UD_WORD;
typedef float* _FLOAT;

/* CALLM dispatch, written at the end of the function block file. */
void _callm(int32_t id, int32_t v0, int32_t v1, int32_t v2, int32_t v3);
void _callm8(int32_t id, int32_t v0, int32_t v1, int32_t v2, int32_t v3, int32_t v4, int32_t v5, int32_t v6, int32_t v7);

#endif
