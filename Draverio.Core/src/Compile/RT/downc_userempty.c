/*
 * downc_userempty.c - the user entry points with nothing in them, Cortex-M7 (RT).
 * Under the online download strategy the base image is linked with this file in
 * place of the user's programs, function blocks and counter reset, which are
 * downloaded apart; their addresses are taken from this link's map.
 */
#include <stdint.h>
#include "downlib.h"
#include "downc.h"

void RunLadder(void) { }
void ClearEdge(void) { }
void InitUserRegisters(void) { }
void CRST(int16_t start, int16_t count) { (void)start; (void)count; }
void IST_ClearState(void) { }
void IST_ClearOutput(void) { }
void _callm(int32_t id, int32_t v0, int32_t v1, int32_t v2, int32_t v3) { }
void _callm8(int32_t id, int32_t v0, int32_t v1, int32_t v2, int32_t v3, int32_t v4, int32_t v5, int32_t v6, int32_t v7) { }
