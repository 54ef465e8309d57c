/* Simulation runtime: the functions of simulib.c that the generated ladder source calls. */
#ifndef SIMUC_H
#define SIMUC_H

#include <stdint.h>

extern int32_t _stl_flag;

/* Deepest call level the program allows; the host raises error 122 past it. */
void SetStackLimit(int32_t limit);

/* Clears counters start .. start + count - 1: their bits and current values. */
void _crst(int16_t start, int16_t count);

/* Attaches an interruption routine to interruption id. */
void _atch(int32_t id, void (*entry)(void));

/* Called before every instruction: runs the interruption routines that are due. */
void _itr_invoke(void);

#endif
