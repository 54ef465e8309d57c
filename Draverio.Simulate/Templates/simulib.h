/* Simulation runtime: what the host (Draverio.Simulate.SimulateSystem) and the generated
   simulation source share. SimulateSystem.GenerateSource writes this file into the build path,
   with the SIMU_COUNT_* sizes of the memory blocks in front of it. */
#ifndef SIMULIB_H
#define SIMULIB_H

#include <stdint.h>

#define EXPORT __attribute__((dllexport))
#define SIMUCALL __attribute__((stdcall))

/* Flags a local area (LB, LW, LD, LF, ARG) keeps, and interruption numbers. */
#define SIMU_COUNT_LOCAL 1024
#define SIMU_COUNT_ITR 64

/* Laid out as SimulateContext. */
typedef struct
{
    int32_t BPID;
    int32_t BPTick;
    int32_t WDTEnable;
    int32_t WDTTimeout;
    int32_t WDTTime;
    int32_t IsForceStop;
    int8_t* MBit;
    int8_t* XBit;
    int8_t* XEnable;
    int8_t* YBit;
    int8_t* YEnable;
    int8_t* EXBit;
    int8_t* EYBit;
    int8_t* SBit;
    int8_t* CBit;
    int8_t* TBit;
    int16_t* DWord;
    int16_t* VWord;
    int16_t* ZWord;
    int16_t* AIWord;
    int16_t* AOWord;
    int16_t* EAIWord;
    int16_t* EAOWord;
    int16_t* CVWord;
    int32_t* CVDoubleWord;
    int16_t* TVWord;
    int32_t* TVLastTime;
} Context;

/* Laid out as RTC_Info. */
typedef struct
{
    uint16_t Year;
    uint16_t Month;
    uint16_t Day;
    uint16_t Hour;
    uint16_t Minute;
    uint16_t Second;
    uint16_t Reserved1;
    uint16_t Week;
} RTC_Info;

/* The host's methods, laid out as SimulateExportMethods; the host fills em before the first scan. */
typedef struct
{
    void (SIMUCALL *BPCycle)(int32_t id);
    void (SIMUCALL *CPCycle)(int32_t id, int32_t en);
    void (SIMUCALL *CallEnter)(void);
    void (SIMUCALL *CallLeave)(void);
    void (SIMUCALL *GetRTC)(RTC_Info* rtc);
    void (SIMUCALL *SetRTC)(RTC_Info* rtc);
    int32_t (SIMUCALL *GetMs)(void);
    void (SIMUCALL *RaiseError)(int32_t error);
    void (SIMUCALL *Print)(const char* format);
    void (SIMUCALL *PrintI1)(const char* format, int32_t i0);
    void (SIMUCALL *PrintI2)(const char* format, int32_t i0, int32_t i1);
    void (SIMUCALL *PrintI3)(const char* format, int32_t i0, int32_t i1, int32_t i2);
} ExportMethods;

/* The methods the host calls, laid out as SimulateImportMethods; SimuInit fills im. */
typedef struct
{
    void (*ClearEdge)(void);
    void (*RunLadder)(void);
} ImportMethods;

extern Context ctx;
extern ExportMethods em;
extern ImportMethods im;

#endif
