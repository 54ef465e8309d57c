/* Simulation runtime for a CODESYS project: the POU source includes this file. */
#ifndef SIMULIBCS_H
#define SIMULIBCS_H

#include "simulib.h"
#include "simuc.h"

/* Reaches the memory of another library, and calls one of its POUs. */
typedef void* (*Handler_GetAddr)(void);
typedef void (*Handler_PouCall)();

#endif
