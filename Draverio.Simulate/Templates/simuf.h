/* Simulation runtime: the types of the function-block source (simuf.c). The block source writes
   BIT, WORD, DWORD and FLOAT, which the code builder turns into these names; each is a pointer
   to the values it reaches. */
#ifndef SIMUF_H
#define SIMUF_H

#include <stdint.h>

typedef uint8_t* _BIT;
typedef int16_t* _WORD;
typedef uint16_t* U_WORD;
typedef int32_t* D_WORD;
typedef uint32_t* UD_WORD;
typedef float* _FLOAT;

#endif
