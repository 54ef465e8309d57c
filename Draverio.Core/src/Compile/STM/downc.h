/*
 * downc.h - the PLC memory a downloaded program works on, Cortex-M3/M4 (STM32).
 * Bit areas are pointers to bit-band alias words, one word a bit.
 * The areas are placed by the device's link script; counters 200 and up keep
 * their values in CVDoubleWord[n - 200].
 */
#ifndef DOWNC_H
#define DOWNC_H

#include <stdint.h>

extern uint32_t* XBit;
extern uint32_t* YBit;
extern uint32_t* MBit;
extern uint32_t* CBit;
extern uint32_t* TBit;
extern uint32_t* SBit;
extern uint32_t* EXBit;
extern uint32_t* EYBit;
extern int16_t AIWord[];
extern int16_t AOWord[];
extern int16_t EAIWord[];
extern int16_t EAOWord[];
extern int16_t DWord[];
extern int16_t VWord[];
extern int16_t ZWord[];
extern int16_t TVWord[];
extern int16_t CVWord[];
extern int32_t CVDoubleWord[];

#endif
