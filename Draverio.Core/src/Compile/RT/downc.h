/*
 * downc.h - the PLC memory a downloaded program works on, Cortex-M7 (RT).
 * Bit areas are byte arrays, one byte a bit.
 * The areas are placed by the device's link script; counters 200 and up keep
 * their values in CVDoubleWord[n - 200].
 */
#ifndef DOWNC_H
#define DOWNC_H

#include <stdint.h>

extern uint8_t XBit[];
extern uint8_t YBit[];
extern uint8_t MBit[];
extern uint8_t CBit[];
extern uint8_t TBit[];
extern uint8_t SBit[];
extern uint8_t EXBit[];
extern uint8_t EYBit[];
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
