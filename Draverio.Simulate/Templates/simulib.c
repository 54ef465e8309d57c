/* Simulation runtime: the memory, the context and the method tables that the host
   (Draverio.Simulate.SimulateSystem) reaches in the built library, and the runtime functions the
   generated source calls. */
#include <stdint.h>
#include "simulib.h"
#include "simuc.h"

EXPORT int8_t MBit[SIMU_COUNT_MBit];
EXPORT int8_t XBit[SIMU_COUNT_XBit];
EXPORT int8_t YBit[SIMU_COUNT_YBit];
EXPORT int8_t EXBit[SIMU_COUNT_EXBit];
EXPORT int8_t EYBit[SIMU_COUNT_EYBit];
EXPORT int8_t SBit[SIMU_COUNT_SBit];
EXPORT int8_t CBit[SIMU_COUNT_CBit];
EXPORT int8_t TBit[SIMU_COUNT_TBit];
EXPORT int16_t DWord[SIMU_COUNT_DWord];
EXPORT int16_t VWord[SIMU_COUNT_VWord];
EXPORT int16_t ZWord[SIMU_COUNT_ZWord];
EXPORT int16_t AIWord[SIMU_COUNT_AIWord];
EXPORT int16_t AOWord[SIMU_COUNT_AOWord];
EXPORT int16_t EAIWord[SIMU_COUNT_EAIWord];
EXPORT int16_t EAOWord[SIMU_COUNT_EAOWord];
EXPORT int16_t CVWord[SIMU_COUNT_CVWord];
EXPORT int32_t CVDoubleWord[SIMU_COUNT_CVDoubleWord];
EXPORT int16_t TVWord[SIMU_COUNT_TVWord];
EXPORT int32_t TVLastTime[SIMU_COUNT_TVLastTime];

/* One flag an element: set while the element is forced. */
int8_t XEnable[SIMU_COUNT_XBit];
int8_t YEnable[SIMU_COUNT_YBit];
int8_t MEnable[SIMU_COUNT_MBit];
int8_t CEnable[SIMU_COUNT_CBit];
int8_t TEnable[SIMU_COUNT_TBit];
int8_t SEnable[SIMU_COUNT_SBit];
int8_t DEnable[SIMU_COUNT_DWord];
int8_t CVEnable[SIMU_COUNT_CVWord + SIMU_COUNT_CVDoubleWord];
int8_t TVEnable[SIMU_COUNT_TVWord];
int8_t AIEnable[SIMU_COUNT_AIWord];
int8_t AOEnable[SIMU_COUNT_AOWord];
int8_t VEnable[SIMU_COUNT_VWord];
int8_t ZEnable[SIMU_COUNT_ZWord];
int8_t LBEnable[SIMU_COUNT_LOCAL];
int8_t LWEnable[SIMU_COUNT_LOCAL];
int8_t LDEnable[SIMU_COUNT_LOCAL];
int8_t LFEnable[SIMU_COUNT_LOCAL];
int8_t ARGEnable[SIMU_COUNT_LOCAL];

EXPORT Context ctx;

EXPORT ExportMethods em;

/* The main program's init and scan functions. */
extern void ClearEdge(void);
extern void RunLadder(void);

EXPORT ImportMethods im;

EXPORT int32_t _stacklimit;

int32_t _stl_flag;

static void (*_itr_entries[SIMU_COUNT_ITR])(void);

/* The host calls this first, once the library is loaded: it points ctx at the memory and im at
   the program's entry functions (set here rather than in initializers, so that the library needs
   no relocated data). */
EXPORT void SimuInit(void)
{
    ctx.MBit = MBit;
    ctx.XBit = XBit;
    ctx.XEnable = XEnable;
    ctx.YBit = YBit;
    ctx.YEnable = YEnable;
    ctx.EXBit = EXBit;
    ctx.EYBit = EYBit;
    ctx.SBit = SBit;
    ctx.CBit = CBit;
    ctx.TBit = TBit;
    ctx.DWord = DWord;
    ctx.VWord = VWord;
    ctx.ZWord = ZWord;
    ctx.AIWord = AIWord;
    ctx.AOWord = AOWord;
    ctx.EAIWord = EAIWord;
    ctx.EAOWord = EAOWord;
    ctx.CVWord = CVWord;
    ctx.CVDoubleWord = CVDoubleWord;
    ctx.TVWord = TVWord;
    ctx.TVLastTime = TVLastTime;
    im.ClearEdge = ClearEdge;
    im.RunLadder = RunLadder;
}

void SetStackLimit(int32_t limit)
{
    _stacklimit = limit;
}

void _crst(int16_t start, int16_t count)
{
    int32_t i;
    for (i = start; i < start + count; i++)
    {
        if (i < 0 || i >= SIMU_COUNT_CBit) continue;
        CBit[i] = 0;
        if (i < SIMU_COUNT_CVWord) CVWord[i] = 0;
        else if (i - SIMU_COUNT_CVWord < SIMU_COUNT_CVDoubleWord) CVDoubleWord[i - SIMU_COUNT_CVWord] = 0;
    }
}

void _atch(int32_t id, void (*entry)(void))
{
    if (id < 0 || id >= SIMU_COUNT_ITR) return;
    _itr_entries[id] = entry;
}

void _itr_invoke(void)
{
    /* No interruption event is raised in the simulation: which event number is which input edge
       or timer is the device's data, which the simulation does not have. */
}
