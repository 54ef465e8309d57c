/*
 * downlib.h - the routines a downloaded program calls, Cortex-M3/M4 (STM32).
 * The memory routines are defined in downlib.c. The device services below them
 * (immediate I/O, pulse and high-speed counters, flash data, clock, interrupts,
 * Modbus, pulse blocks, stack guard) come with the device library of the
 * compiler installation and are declared here by name only.
 */
#ifndef DOWNLIB_H
#define DOWNLIB_H

#include <stdint.h>

/* STL status: bit 6 is set while a step is active, bits 2 to 5 count the steps
   recorded in DWord[8040..8047] during one scan. */
extern int32_t _stl_flag;
void _stl_reset_status(void);

/* n bits from p */
void _bitset(uint32_t* p, int32_t n);
void _bitrst(uint32_t* p, int32_t n);
/* a word made of n bits (K4M0 is 16 bits from M0), and a bit of a word */
int16_t _get_bword(uint32_t* p, int32_t n);
int32_t _get_bdword(uint32_t* p, int32_t n);
void _set_bword(uint32_t* p, int32_t n, int16_t v);
void _set_bdword(uint32_t* p, int32_t n, int32_t v);
uint8_t _get_wbit(int16_t* p, int32_t b);
void _set_wbit(int16_t* p, int32_t b, int32_t v);
/* exchanges */
void _xchw(int16_t* a, int16_t* b);
void _xchd(int32_t* a, int32_t* b);
void _xchf(float* a, float* b);
void _xch_bword_to_word(uint32_t* p, int32_t n, int16_t* w);
void _xch_bword_to_bword(uint32_t* p1, int32_t n1, uint32_t* p2, int32_t n2);
void _xchd_bdword_to_dword(uint32_t* p, int32_t n, int32_t* w);
void _xchd_bdword_to_bdword(uint32_t* p1, int32_t n1, uint32_t* p2, int32_t n2);
/* block move from s to d and fill of d, n elements */
void _mvwblk(int16_t* s, int16_t* d, int32_t n);
void _mvdblk(int32_t* s, int32_t* d, int32_t n);
void _fmovw(int16_t v, int16_t* d, int32_t n);
void _fmovd(int32_t v, int32_t* d, int32_t n);
/* shift the n1 bits at d by n2, filling from the n2 bits at s */
void _bitshl(uint32_t* s, uint32_t* d, int32_t n1, int32_t n2);
void _bitshr(uint32_t* s, uint32_t* d, int32_t n1, int32_t n2);
void _shl_wbit_to_wbit(int16_t* sp, int32_t sb, int16_t* dp, int32_t db, int32_t n1, int32_t n2);
void _shr_wbit_to_wbit(int16_t* sp, int32_t sb, int16_t* dp, int32_t db, int32_t n1, int32_t n2);
void _shl_wbit_to_bit(int16_t* sp, int32_t sb, uint32_t* d, int32_t n1, int32_t n2);
void _shr_wbit_to_bit(int16_t* sp, int32_t sb, uint32_t* d, int32_t n1, int32_t n2);
void _shl_bit_to_wbit(uint32_t* s, int16_t* dp, int32_t db, int32_t n1, int32_t n2);
void _shr_bit_to_wbit(uint32_t* s, int16_t* dp, int32_t db, int32_t n1, int32_t n2);
/* counter and timer reset, count entries from start */
void _crst(int16_t start, int16_t count);
void _trst(int16_t start, int16_t count);

/* device services */
extern uint8_t _outy();
extern uint8_t ScanIm_X();
extern void OutputIm_Y();
extern void _imyset();
extern void _imyrst();
extern void WritePulseCount();
extern void UpdatePulseCount();
extern void WriteHcntCount();
extern void _CI_HcntValueRefresh();
extern void UpdateUartIsRevingFlag();
extern void Movfd();
extern void Movdfd();
extern void _mvblk_fd();
extern void _mvdblk_fd();
extern void _fmov_fd();
extern void _fmovd_fd();
extern void _trds();
extern void _twrs();
extern void _tsec();
extern void _rsec();
extern void _ist();
extern void _itr_invoke();
extern void _CI_INTR_ATCH();
extern void CI_INTR_ATCH();
extern void CI_MODBUS_MASTER();
extern void _CI_MBUSTCP();
extern void _CI_BLOCK();
extern void _CI_EPID();
extern void CI_EPID();
extern void SetStackLimit();
extern void InitStackStart();
extern int32_t CheckStack();

#endif
