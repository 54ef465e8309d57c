/*
 * Rewrites a generated assembly file in place so that its calls and one runtime symbol point at
 * addresses taken from an IGccMapper. RelinkSymbols reads every line into memory and replaces
 * __ctype_ptr__ with its mapped address. It rewrites each call either to a redirect function name
 * or to a numeric address, and records listed system functions the mapper cannot resolve in an
 * instance table exposed by RelinkFaileds. Redirects pulled in by the rewrite, plus any redirects
 * they reference in turn, have their assembly appended at the end. The result is written to a
 * temporary file and copied over the source, and false is returned on any failure or when nothing
 * changed.
 */
using Draverio.Common;
using static Draverio.Common.App;
using Draverio.Common.Compile;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Draverio.Core.Compile.HPM
{
    /// <summary>
    /// Holds one mapper for its lifetime and a failure table that grows across calls to
    /// RelinkSymbols on the same instance. The class never clears that table, so a caller wanting
    /// failures for a single file needs a fresh builder.
    /// </summary>
    public class HPM_SCodeBuilder : ISCodeBuilder
    {
        #region 系统函数区

        /// <summary>
        /// 该集合存储系统函数的名称
        /// </summary>
        public static HashSet<string> SysFuncs;

        /// <summary>
        /// Fills the static name set once, before the type is first used. The set only decides
        /// which unresolved call targets are recorded as relink failures and has no effect on how
        /// lines are rewritten. HashSet.Add on a name already present, as with _mstats_r here,
        /// returns false and leaves the set unchanged, so repeated names do no harm.
        /// </summary>
        static HPM_SCodeBuilder()
        {
            // Uses the default case-sensitive string comparer, so a call to COS would not be
            // treated as the listed cos.
            SysFuncs = new HashSet<string>();
            SysFuncs.Add("atan");
            SysFuncs.Add("cos");
            SysFuncs.Add("sin");
            SysFuncs.Add("tan");
            SysFuncs.Add("tanh");
            SysFuncs.Add("frexp");
            SysFuncs.Add("modf");
            SysFuncs.Add("ceil");
            SysFuncs.Add("fabs");
            SysFuncs.Add("floor");
            SysFuncs.Add("acos");
            SysFuncs.Add("asin");
            SysFuncs.Add("atan2");
            SysFuncs.Add("cosh");
            SysFuncs.Add("sinh");
            SysFuncs.Add("exp");
            SysFuncs.Add("ldexp");
            SysFuncs.Add("log");
            SysFuncs.Add("log10");
            SysFuncs.Add("pow");
            SysFuncs.Add("sqrt");
            SysFuncs.Add("fmod");
            SysFuncs.Add("atanf");
            SysFuncs.Add("cosf");
            SysFuncs.Add("sinf");
            SysFuncs.Add("tanf");
            SysFuncs.Add("tanhf");
            SysFuncs.Add("frexpf");
            SysFuncs.Add("modff");
            SysFuncs.Add("ceilf");
            SysFuncs.Add("fabsf");
            SysFuncs.Add("floorf");
            SysFuncs.Add("acosf");
            SysFuncs.Add("asinf");
            SysFuncs.Add("atan2f");
            SysFuncs.Add("coshf");
            SysFuncs.Add("sinhf");
            SysFuncs.Add("expf");
            SysFuncs.Add("ldexpf");
            SysFuncs.Add("logf");
            SysFuncs.Add("log10f");
            SysFuncs.Add("powf");
            SysFuncs.Add("sqrtf");
            SysFuncs.Add("fmodf");
            SysFuncs.Add("__isinff");
            SysFuncs.Add("__isinfd");
            SysFuncs.Add("__isnanf");
            SysFuncs.Add("__isnand");
            SysFuncs.Add("__fpclassifyf");
            SysFuncs.Add("__fpclassifyd");
            SysFuncs.Add("__signbitf");
            SysFuncs.Add("__signbitd");
            SysFuncs.Add("memchr");
            SysFuncs.Add("memcmp");
            SysFuncs.Add("memcpy");
            SysFuncs.Add("memmove");
            SysFuncs.Add("memset");
            SysFuncs.Add("strcat");
            SysFuncs.Add("strchr");
            SysFuncs.Add("strcmp");
            SysFuncs.Add("strcoll");
            SysFuncs.Add("strcpy");
            SysFuncs.Add("strcspn");
            SysFuncs.Add("strerror");
            SysFuncs.Add("strlen");
            SysFuncs.Add("strncat");
            SysFuncs.Add("strncpy");
            SysFuncs.Add("strpbrk");
            SysFuncs.Add("strrchr");
            SysFuncs.Add("strspn");
            SysFuncs.Add("strstr");
            SysFuncs.Add("strtok");
            SysFuncs.Add("strxfrm");
            SysFuncs.Add("strtok_r");
            SysFuncs.Add("bcopy");
            SysFuncs.Add("bzero");
            SysFuncs.Add("explicit_bzero");
            SysFuncs.Add("timingsafe_bcmp");
            SysFuncs.Add("timingsafe_memcmp");
            SysFuncs.Add("memccpy");
            SysFuncs.Add("mempcpy");
            SysFuncs.Add("memmem");
            SysFuncs.Add("memrchr");
            SysFuncs.Add("rawmemchr");
            SysFuncs.Add("stpcpy");
            SysFuncs.Add("stpncpy");
            SysFuncs.Add("strcasecmp");
            SysFuncs.Add("strcasestr");
            SysFuncs.Add("strchrnul");
            SysFuncs.Add("strdup");
            SysFuncs.Add("_strdup_r");
            SysFuncs.Add("strndup");
            SysFuncs.Add("_strndup_r");
            SysFuncs.Add("ffsl");
            SysFuncs.Add("ffsll");
            SysFuncs.Add("strerror_r");
            SysFuncs.Add("__xpg_strerror_r");
            SysFuncs.Add("_strerror_r");
            SysFuncs.Add("strlcat");
            SysFuncs.Add("strlcpy");
            SysFuncs.Add("strncasecmp");
            SysFuncs.Add("strnlen");
            SysFuncs.Add("strsep");
            SysFuncs.Add("strlwr");
            SysFuncs.Add("strupr");
            SysFuncs.Add("strsignal");
            SysFuncs.Add("strtosigno");
            SysFuncs.Add("abs");
            SysFuncs.Add("arc4random");
            SysFuncs.Add("arc4random_uniform");
            SysFuncs.Add("arc4random_buf");
            SysFuncs.Add("atexit");
            SysFuncs.Add("atof");
            SysFuncs.Add("atoff");
            SysFuncs.Add("atoi");
            SysFuncs.Add("_atoi_r");
            SysFuncs.Add("atol");
            SysFuncs.Add("_atol_r");
            SysFuncs.Add("bsearch");
            SysFuncs.Add("getsubopt");
            SysFuncs.Add("div");
            SysFuncs.Add("ldiv");
            SysFuncs.Add("mblen");
            SysFuncs.Add("_mblen_r");
            SysFuncs.Add("mbtowc");
            SysFuncs.Add("_mbtowc_r");
            SysFuncs.Add("wctomb");
            SysFuncs.Add("_wctomb_r");
            SysFuncs.Add("mbstowcs");
            SysFuncs.Add("_mbstowcs_r");
            SysFuncs.Add("wcstombs");
            SysFuncs.Add("_wcstombs_r");
            SysFuncs.Add("mkdtemp");
            SysFuncs.Add("mkostemp");
            SysFuncs.Add("mkostemps");
            SysFuncs.Add("mkstemp");
            SysFuncs.Add("mkstemps");
            SysFuncs.Add("mktemp");
            SysFuncs.Add("_mkostemp_r");
            SysFuncs.Add("_mkostemps_r");
            SysFuncs.Add("_mkstemp_r");
            SysFuncs.Add("_mkstemps_r");
            SysFuncs.Add("_mktemp_r");
            SysFuncs.Add("qsort");
            SysFuncs.Add("rand");
            SysFuncs.Add("realpath");
            SysFuncs.Add("rpmatch");
            SysFuncs.Add("srand");
            SysFuncs.Add("strtod");
            SysFuncs.Add("_strtod_r");
            SysFuncs.Add("strtof");
            SysFuncs.Add("strtol");
            SysFuncs.Add("_strtol_r");
            SysFuncs.Add("strtoul");
            SysFuncs.Add("_strtoul_r");
            SysFuncs.Add("a64l");
            SysFuncs.Add("l64a");
            SysFuncs.Add("_l64a_r");
            SysFuncs.Add("putenv");
            SysFuncs.Add("_putenv_r");
            SysFuncs.Add("setenv");
            SysFuncs.Add("_setenv_r");
            SysFuncs.Add("gcvt");
            SysFuncs.Add("gcvtf");
            SysFuncs.Add("fcvt");
            SysFuncs.Add("fcvtf");
            SysFuncs.Add("ecvt");
            SysFuncs.Add("ecvtbuf");
            SysFuncs.Add("fcvtbuf");
            SysFuncs.Add("ecvtf");
            SysFuncs.Add("__itoa");
            SysFuncs.Add("__utoa");
            SysFuncs.Add("itoa");
            SysFuncs.Add("utoa");
            SysFuncs.Add("rand_r");
            SysFuncs.Add("drand48");
            SysFuncs.Add("_drand48_r");
            SysFuncs.Add("erand48");
            SysFuncs.Add("_erand48_r");
            SysFuncs.Add("jrand48");
            SysFuncs.Add("_jrand48_r");
            SysFuncs.Add("lcong48");
            SysFuncs.Add("_lcong48_r");
            SysFuncs.Add("lrand48");
            SysFuncs.Add("_lrand48_r");
            SysFuncs.Add("mrand48");
            SysFuncs.Add("_mrand48_r");
            SysFuncs.Add("nrand48");
            SysFuncs.Add("_nrand48_r");
            SysFuncs.Add("seed48");
            SysFuncs.Add("_seed48_r");
            SysFuncs.Add("srand48");
            SysFuncs.Add("_srand48_r");
            SysFuncs.Add("initstate");
            SysFuncs.Add("random");
            SysFuncs.Add("setstate");
            SysFuncs.Add("srandom");
            SysFuncs.Add("atoll");
            SysFuncs.Add("_atoll_r");
            SysFuncs.Add("llabs");
            SysFuncs.Add("lldiv");
            SysFuncs.Add("strtoll");
            SysFuncs.Add("_strtoll_r");
            SysFuncs.Add("strtoull");
            SysFuncs.Add("_strtoull_r");
            SysFuncs.Add("cfree");
            SysFuncs.Add("unsetenv");
            SysFuncs.Add("_unsetenv_r");
            SysFuncs.Add("posix_memalign");
            SysFuncs.Add("_dtoa_r");
            SysFuncs.Add("_mstats_r");
            SysFuncs.Add("_system_r");
            SysFuncs.Add("__eprintf");
            SysFuncs.Add("qsort_r");
            SysFuncs.Add("__bsd_qsort_r");
            SysFuncs.Add("_strtold_r");
            SysFuncs.Add("strtold");
            SysFuncs.Add("tmpfile");
            SysFuncs.Add("tmpnam");
            SysFuncs.Add("tempnam");
            SysFuncs.Add("fclose");
            SysFuncs.Add("fflush");
            SysFuncs.Add("freopen");
            SysFuncs.Add("setbuf");
            SysFuncs.Add("setvbuf");
            SysFuncs.Add("fprintf");
            SysFuncs.Add("fscanf");
            SysFuncs.Add("printf");
            SysFuncs.Add("scanf");
            SysFuncs.Add("sscanf");
            SysFuncs.Add("vfprintf");
            SysFuncs.Add("vprintf");
            SysFuncs.Add("vsprintf");
            SysFuncs.Add("fgetc");
            SysFuncs.Add("fputc");
            SysFuncs.Add("fputs");
            SysFuncs.Add("getc");
            SysFuncs.Add("getchar");
            SysFuncs.Add("gets");
            SysFuncs.Add("putc");
            SysFuncs.Add("putchar");
            SysFuncs.Add("puts");
            SysFuncs.Add("ungetc");
            SysFuncs.Add("fread");
            SysFuncs.Add("fwrite");
            SysFuncs.Add("fgetpos");
            SysFuncs.Add("fseek");
            SysFuncs.Add("fsetpos");
            SysFuncs.Add("ftell");
            SysFuncs.Add("rewind");
            SysFuncs.Add("clearerr");
            SysFuncs.Add("feof");
            SysFuncs.Add("ferror");
            SysFuncs.Add("perror");
            SysFuncs.Add("fopen");
            SysFuncs.Add("sprintf");
            SysFuncs.Add("remove");
            SysFuncs.Add("rename");
            SysFuncs.Add("_rename");
            SysFuncs.Add("ftello");
            SysFuncs.Add("fcloseall");
            SysFuncs.Add("snprintf");
            SysFuncs.Add("vsnprintf");
            SysFuncs.Add("vfscanf");
            SysFuncs.Add("vscanf");
            SysFuncs.Add("vsscanf");
            SysFuncs.Add("asprintf");
            SysFuncs.Add("vasprintf");
            SysFuncs.Add("asiprintf");
            SysFuncs.Add("asniprintf");
            SysFuncs.Add("asnprintf");
            SysFuncs.Add("diprintf");
            SysFuncs.Add("fiprintf");
            SysFuncs.Add("fiscanf");
            SysFuncs.Add("iprintf");
            SysFuncs.Add("iscanf");
            SysFuncs.Add("siprintf");
            SysFuncs.Add("siscanf");
            SysFuncs.Add("sniprintf");
            SysFuncs.Add("vasiprintf");
            SysFuncs.Add("vasniprintf");
            SysFuncs.Add("vasnprintf");
            SysFuncs.Add("vdiprintf");
            SysFuncs.Add("vfiprintf");
            SysFuncs.Add("vfiscanf");
            SysFuncs.Add("viprintf");
            SysFuncs.Add("viscanf");
            SysFuncs.Add("vsiprintf");
            SysFuncs.Add("vsiscanf");
            SysFuncs.Add("vsniprintf");
            SysFuncs.Add("fdopen");
            SysFuncs.Add("fileno");
            SysFuncs.Add("pclose");
            SysFuncs.Add("popen");
            SysFuncs.Add("setbuffer");
            SysFuncs.Add("setlinebuf");
            SysFuncs.Add("getw");
            SysFuncs.Add("putw");
            SysFuncs.Add("getc_unlocked");
            SysFuncs.Add("getchar_unlocked");
            SysFuncs.Add("flockfile");
            SysFuncs.Add("ftrylockfile");
            SysFuncs.Add("funlockfile");
            SysFuncs.Add("putc_unlocked");
            SysFuncs.Add("putchar_unlocked");
            SysFuncs.Add("dprintf");
            SysFuncs.Add("fmemopen");
            SysFuncs.Add("open_memstream");
            SysFuncs.Add("vdprintf");
            SysFuncs.Add("renameat");
            SysFuncs.Add("_asiprintf_r");
            SysFuncs.Add("_asniprintf_r");
            SysFuncs.Add("_asnprintf_r");
            SysFuncs.Add("_asprintf_r");
            SysFuncs.Add("_diprintf_r");
            SysFuncs.Add("_dprintf_r");
            SysFuncs.Add("_fclose_r");
            SysFuncs.Add("_fcloseall_r");
            SysFuncs.Add("_fdopen_r");
            SysFuncs.Add("_fgetc_r");
            SysFuncs.Add("_fgetc_unlocked_r");
            SysFuncs.Add("_fgets_r");
            SysFuncs.Add("_fgets_unlocked_r");
            SysFuncs.Add("_fgetpos_r");
            SysFuncs.Add("_fsetpos_r");
            SysFuncs.Add("_fiprintf_r");
            SysFuncs.Add("_fiscanf_r");
            SysFuncs.Add("_fmemopen_r");
            SysFuncs.Add("_fopen_r");
            SysFuncs.Add("_freopen_r");
            SysFuncs.Add("_fprintf_r");
            SysFuncs.Add("_fpurge_r");
            SysFuncs.Add("_fputc_r");
            SysFuncs.Add("_fputc_unlocked_r");
            SysFuncs.Add("_fputs_r");
            SysFuncs.Add("_fputs_unlocked_r");
            SysFuncs.Add("_fread_r");
            SysFuncs.Add("_fread_unlocked_r");
            SysFuncs.Add("_fscanf_r");
            SysFuncs.Add("_fseek_r");
            SysFuncs.Add("_fseeko_r");
            SysFuncs.Add("_ftell_r");
            SysFuncs.Add("_ftello_r");
            SysFuncs.Add("_rewind_r");
            SysFuncs.Add("_fwrite_r");
            SysFuncs.Add("_fwrite_unlocked_r");
            SysFuncs.Add("_getc_r");
            SysFuncs.Add("_getc_unlocked_r");
            SysFuncs.Add("_getchar_r");
            SysFuncs.Add("_getchar_unlocked_r");
            SysFuncs.Add("_gets_r");
            SysFuncs.Add("_iprintf_r");
            SysFuncs.Add("_iscanf_r");
            SysFuncs.Add("_open_memstream_r");
            SysFuncs.Add("_perror_r");
            SysFuncs.Add("_printf_r");
            SysFuncs.Add("_putc_r");
            SysFuncs.Add("_putc_unlocked_r");
            SysFuncs.Add("_putchar_unlocked_r");
            SysFuncs.Add("_putchar_r");
            SysFuncs.Add("_puts_r");
            SysFuncs.Add("_remove_r");
            SysFuncs.Add("_rename_r");
            SysFuncs.Add("_scanf_r");
            SysFuncs.Add("_siprintf_r");
            SysFuncs.Add("_siscanf_r");
            SysFuncs.Add("_sniprintf_r");
            SysFuncs.Add("_snprintf_r");
            SysFuncs.Add("_sprintf_r");
            SysFuncs.Add("_sscanf_r");
            SysFuncs.Add("_tempnam_r");
            SysFuncs.Add("_tmpnam_r");
            SysFuncs.Add("_ungetc_r");
            SysFuncs.Add("_vasiprintf_r");
            SysFuncs.Add("_vasniprintf_r");
            SysFuncs.Add("_vasnprintf_r");
            SysFuncs.Add("_vasprintf_r");
            SysFuncs.Add("_vdiprintf_r");
            SysFuncs.Add("_vdprintf_r");
            SysFuncs.Add("_vfiprintf_r");
            SysFuncs.Add("_vfiscanf_r");
            SysFuncs.Add("_vfprintf_r");
            SysFuncs.Add("_vfscanf_r");
            SysFuncs.Add("_viprintf_r");
            SysFuncs.Add("_viscanf_r");
            SysFuncs.Add("_vprintf_r");
            SysFuncs.Add("_vscanf_r");
            SysFuncs.Add("_vsiprintf_r");
            SysFuncs.Add("_vsiscanf_r");
            SysFuncs.Add("_vsniprintf_r");
            SysFuncs.Add("_vsnprintf_r");
            SysFuncs.Add("_vsprintf_r");
            SysFuncs.Add("_vsscanf_r");
            SysFuncs.Add("fpurge");
            SysFuncs.Add("__getdelim");
            SysFuncs.Add("__getline");
            SysFuncs.Add("clearerr_unlocked");
            SysFuncs.Add("feof_unlocked");
            SysFuncs.Add("ferror_unlocked");
            SysFuncs.Add("fileno_unlocked");
            SysFuncs.Add("fflush_unlocked");
            SysFuncs.Add("fgetc_unlocked");
            SysFuncs.Add("fputc_unlocked");
            SysFuncs.Add("fread_unlocked");
            SysFuncs.Add("fwrite_unlocked");
            SysFuncs.Add("fgets_unlocked");
            SysFuncs.Add("fputs_unlocked");
            SysFuncs.Add("fdopen64");
            SysFuncs.Add("fopen64");
            SysFuncs.Add("freopen64");
            SysFuncs.Add("ftello64");
            SysFuncs.Add("fseeko64");
            SysFuncs.Add("fgetpos64");
            SysFuncs.Add("fsetpos64");
            SysFuncs.Add("tmpfile64");
            SysFuncs.Add("_fdopen64_r");
            SysFuncs.Add("_fopen64_r");
            SysFuncs.Add("_freopen64_r");
            SysFuncs.Add("_ftello64_r");
            SysFuncs.Add("_fseeko64_r");
            SysFuncs.Add("_fgetpos64_r");
            SysFuncs.Add("_fsetpos64_r");
            SysFuncs.Add("_tmpfile64_r");
            SysFuncs.Add("__srget_r");
            SysFuncs.Add("__swbuf_r");
            SysFuncs.Add("funopen");
            SysFuncs.Add("__readfn");
            SysFuncs.Add("__writefn");
            SysFuncs.Add("__seekfn");
            SysFuncs.Add("__closefn");
            SysFuncs.Add("_funopen_r");
            SysFuncs.Add("clock");
            SysFuncs.Add("difftime");
            SysFuncs.Add("mktime");
            SysFuncs.Add("time");
            SysFuncs.Add("asctime");
            SysFuncs.Add("ctime");
            SysFuncs.Add("gmtime");
            SysFuncs.Add("localtime");
            SysFuncs.Add("strftime");
            SysFuncs.Add("asctime_r");
            SysFuncs.Add("ctime_r");
            SysFuncs.Add("gmtime_r");
            SysFuncs.Add("localtime_r");
            SysFuncs.Add("strptime");
            SysFuncs.Add("tzset");
            SysFuncs.Add("_tzset_r");
            SysFuncs.Add("__getdate_err");
            SysFuncs.Add("getdate");
            SysFuncs.Add("getdate_r");
            SysFuncs.Add("clock_settime");
            SysFuncs.Add("clock_gettime");
            SysFuncs.Add("clock_getres");
            SysFuncs.Add("timer_create");
            SysFuncs.Add("timer_delete");
            SysFuncs.Add("timer_settime");
            SysFuncs.Add("timer_gettime");
            SysFuncs.Add("timer_getoverrun");
            SysFuncs.Add("nanosleep");
            SysFuncs.Add("clock_nanosleep");
            SysFuncs.Add("clock_getcpuclockid");
            SysFuncs.Add("clock_setenable_attr");
            SysFuncs.Add("clock_getenable_attr");
            SysFuncs.Add("malloc");
            SysFuncs.Add("_malloc_r");
            SysFuncs.Add("free");
            SysFuncs.Add("_free_r");
            SysFuncs.Add("realloc");
            SysFuncs.Add("_realloc_r");
            SysFuncs.Add("calloc");
            SysFuncs.Add("_calloc_r");
            SysFuncs.Add("memalign");
            SysFuncs.Add("_memalign_r");
            SysFuncs.Add("mallinfo");
            SysFuncs.Add("_mallinfo_r");
            SysFuncs.Add("malloc_stats");
            SysFuncs.Add("_malloc_stats_r");
            SysFuncs.Add("mallopt");
            SysFuncs.Add("_mallopt_r");
            SysFuncs.Add("malloc_usable_size");
            SysFuncs.Add("_malloc_usable_size_r");
            SysFuncs.Add("valloc");
            SysFuncs.Add("_valloc_r");
            SysFuncs.Add("pvalloc");
            SysFuncs.Add("_pvalloc_r");
            SysFuncs.Add("malloc_trim");
            SysFuncs.Add("_malloc_trim_r");
            SysFuncs.Add("mstats");
            SysFuncs.Add("_mstats_r");
            SysFuncs.Add("isalnum");
            SysFuncs.Add("isalpha");
            SysFuncs.Add("iscntrl");
            SysFuncs.Add("isdigit");
            SysFuncs.Add("isgraph");
            SysFuncs.Add("islower");
            SysFuncs.Add("isprint");
            SysFuncs.Add("ispunct");
            SysFuncs.Add("isspace");
            SysFuncs.Add("isupper");
            SysFuncs.Add("isxdigit");
            SysFuncs.Add("tolower");
            SysFuncs.Add("toupper");
            SysFuncs.Add("isblank");
            SysFuncs.Add("isascii");
            SysFuncs.Add("toascii");
        }
        #endregion

        /// <summary>
        /// 该表存储系统函数重连失败时的相关信息
        /// </summary>
        Dictionary<string, ISysFuncRelinkFailed> relinkfaileds = new Dictionary<string, ISysFuncRelinkFailed>();

        /// <summary>
        /// 新的 HPM_SCodeBuilder 实例
        /// </summary>
        /// <param name="_mapper"></param>
        public HPM_SCodeBuilder(IGccMapper _mapper)
        {
            this.mapper = _mapper;
        }

        /// <summary>
        /// Set only by the constructor and may be null, in which case RelinkSymbols returns false
        /// before touching the file.
        /// </summary>
        IGccMapper mapper;
        /// <summary>
        /// 获得当前汇编重构器中使用的编译映射表的只读引用
        /// </summary>
        public IGccMapper Mapper { get { return mapper; } }

        /// <summary>
        /// 获得系统函数重连失败的信息表，每个键为系统函数名，该函数名在映射表中没有定义
        /// </summary>
        public IEnumerable<ISysFuncRelinkFailed> RelinkFaileds { get { return relinkfaileds.Values; } }

        /// <summary>
        /// 系统汇编的重新链接。该方法将自动将 sfile 指定的目标文件重新链接成适应本系统编译系统的汇编文件，
        /// 并将原文件覆盖。！！注意这个函数会修改原来的汇编源文件！！
        /// </summary>
        /// <param name="sfile"></param>
        /// <returns></returns>
        public bool RelinkSymbols(string sfile)
        {
            // Checked first because every address lookup below goes through the mapper; with a
            // null mapper the file is neither read nor changed.
            if (mapper == null)
                return false;

            #region [对文件进行读取]

            StreamReader sr = null;
            // The whole file is loaded so lines can be rewritten by index and redirect code
            // appended after the last line before anything is written back. ReadLine strips line
            // terminators and the later WriteLine calls restore them as Environment.NewLine, so
            // the file's original line endings are not kept.
            List<string> templines = new List<string>();

            try
            {
                sr = new StreamReader(sfile);
                while (sr.EndOfStream == false)
                {
                    string tempfileline = sr.ReadLine();
                    templines.Add(tempfileline);
                }
            }
            catch (Exception ex)
            {
                // A read failure, such as a missing file, is logged and reported as false. That is
                // the same result as having nothing to relink, so callers cannot tell the two
                // apart from the return value.
                Log.WriteDate("在 HPM_SCodeBuilder 的 汇编程序读取过程出错：");
                Log.WriteLine("读取文件 : {0}", sfile);
                Log.WriteLine(ex.Message);
                Log.WriteLine(ex.StackTrace);

                return false;
            }
            finally
            {
                // Runs on success and failure alike, so the read handle is released before the
                // copy step later writes to the same path.
                if (sr != null)
                    sr.Close();
                sr = null;
            }

            #endregion

            // is_relinked turns true only when a line is actually changed. relink_redirects is
            // keyed by the original function name, so a redirected function that is called many
            // times is appended only once.
            bool is_relinked = false;
            Dictionary<string, HPM_SFuncRedirect> relink_redirects = new Dictionary<string, HPM_SFuncRedirect>();
            for (int i = 0; i < templines.Count; i++)
            {
                string curr_line = templines[i];

                #region 对 __ctype_ptr__ 的替换
                // Only the first occurrence on a line is replaced, and a line containing the
                // symbol skips the call handling below. The address is written as a decimal
                // number: if GetAddress returned 4096, a line 'X__ctype_ptr__Y' would become
                // 'X4096Y'.
                int ctype_index = curr_line.IndexOf(@"__ctype_ptr__");
                if (ctype_index >= 0)
                {
                    // The lookup happens on every line that mentions the symbol, not once per
                    // file.
                    uint dstaddr = mapper.GetAddress("__ctype_ptr__");
                    curr_line = string.Format("{0}{1}{2}", curr_line.SafeSub(0, ctype_index), dstaddr, curr_line.SafeSub(ctype_index + "__ctype_ptr__".Length));
                    templines[i] = curr_line;
                    is_relinked = true;
                }
                #endregion
                else
                {
                    #region 对函数调用的 call 替换
                    int startindex = 0;
                    // Skips leading whitespace so an indented instruction is recognised;
                    // startindex ends at the first non-blank character or at the line length.
                    for (; startindex < curr_line.Length && char.IsWhiteSpace(curr_line[startindex]); startindex++) ;
                    // Requires at least one character after the four letters, which keeps
                    // curr_line[findex] below within range. A bare 'call' line, or one starting
                    // with other text, is left alone.
                    if (startindex + 4 < curr_line.Length && curr_line[startindex] == 'c' && curr_line[startindex + 1] == 'a' && curr_line[startindex + 2] == 'l' && curr_line[startindex + 3] == 'l')
                    {
                        int findex = startindex + 4;
                        // Demands whitespace straight after 'call', so words such as 'callq' or a
                        // label such as 'caller:' do not match. For '\tcall  foo', startindex is 1
                        // and findex starts at 5, then skips to 7, so funcname becomes 'foo'.
                        if (char.IsWhiteSpace(curr_line[findex])) // 必须是 call 空格
                        {
                            while (findex < curr_line.Length && char.IsWhiteSpace(curr_line[findex]))
                                findex++;
                            if (findex < curr_line.Length)
                            {
                                // The whole rest of the line, trimmed, is used as the name, so
                                // anything after the target, such as a trailing comment or a
                                // further operand, becomes part of the lookup key.
                                string funcname = curr_line.SafeSub(findex).Trim();

                                #region 找出重定向。如果存在重定向，则需要追加汇编代码来定义被重定向函数
                                HPM_SFuncRedirect tryredir = null;
                                // Redirects take precedence over mapped addresses. The call keeps
                                // its original indentation but is rebuilt as 'call', a tab and the
                                // redirect's name, and the redirect is remembered so its code is
                                // appended later.
                                if (HPM_SFuncRedirect.FuncRedirects.TryGetValue(funcname, out tryredir))
                                {
                                    // Keying by the original name means repeated call sites store
                                    // a single entry; a later assignment just replaces the
                                    // existing one.
                                    relink_redirects[tryredir.FuncName_Origin] = tryredir;
                                    curr_line = string.Format("{0}call\t{1}", curr_line.SafeSub(0, startindex), tryredir.FuncName);
                                    templines[i] = curr_line;
                                    is_relinked = true;
                                }
                                #endregion
                                else
                                {
                                    #region 找出这个函数的地址并映射过去
                                    // A zero address means the mapper has no entry, and the line
                                    // is then left unchanged. The name is recorded only when it is
                                    // a listed system function not already recorded, so each
                                    // missing function appears once however many calls it has.
                                    // Unresolved names outside SysFuncs are not recorded at all.
                                    uint temp_func_address = mapper.GetAddress(funcname);
                                    if (temp_func_address == 0)
                                    {
                                        // 地址为 0 表示没有找到，记录系统函数的重连失败信息
                                        if (SysFuncs.Contains(funcname) && !relinkfaileds.ContainsKey(funcname))
                                            relinkfaileds.Add(funcname, new SysFuncRelinkFailed(funcname));
                                    }
                                    else
                                    {
                                        // The address replaces the name as a decimal number. With
                                        // an address of 8192, '\tcall sqrt' becomes
                                        // '\tcall\t8192'.
                                        curr_line = string.Format("{0}call\t{1}", curr_line.SafeSub(0, startindex), temp_func_address);
                                        templines[i] = curr_line;
                                        is_relinked = true;
                                    }
                                    #endregion
                                }
                            }
                        }
                    }
                    #endregion
                }
            }

            #region [与追加的重定向函数重新汇编，并拼接。其中的中间结果集合是一个队列]

            // Computes a breadth-first closure over redirect references. The FuncName_Refs of each
            // queued redirect are checked, and any that are themselves redirects not yet collected
            // are added and queued. The ContainsKey test stops any redirect being queued twice, so
            // cycles between redirects still end.
            Queue<HPM_SFuncRedirect> curr_queue = new Queue<HPM_SFuncRedirect>();
            foreach (HPM_SFuncRedirect tempredirect in relink_redirects.Values)
            {
                // Seeds the queue from redirects found by direct calls. The loop below adds to
                // relink_redirects only after this enumeration has finished, which avoids changing
                // the dictionary while it is being enumerated.
                curr_queue.Enqueue(tempredirect);
            }

            while (curr_queue.Count > 0)
            {
                HPM_SFuncRedirect curr_func = curr_queue.Dequeue();
                foreach (string linkfrom in curr_func.FuncName_Refs)
                {
                    HPM_SFuncRedirect tempredir = null;
                    if (HPM_SFuncRedirect.FuncRedirects.TryGetValue(linkfrom, out tempredir) == true &&
                        relink_redirects.ContainsKey(tempredir.FuncName_Origin) == false)
                    {
                        relink_redirects[tempredir.FuncName_Origin] = tempredir;
                        curr_queue.Enqueue(tempredir);
                    }
                }
            }

            // Appends the assembly of each collected redirect after the original lines. Splitting
            // on both CR and LF with empty entries removed drops blank lines from SCode, and the
            // order follows the dictionary's enumeration rather than the order of use.
            foreach (HPM_SFuncRedirect sfuncred in relink_redirects.Values)
            {
                templines.AddRange(sfuncred.SCode.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            }

            #endregion
            // This returns without writing only when no line was rewritten. In that case no
            // redirect was found either, so nothing was appended and the file is left untouched.
            if (is_relinked == false)
                return false;

            #region [重新写入文件]

            // Writing to a sibling temporary file first means a failure during writing does not
            // touch the source file.
            string rewriteFile = sfile + "~temp";
            bool iscreated = false;
            StreamWriter sw = null;
            try
            {
                // Passing false makes StreamWriter truncate a leftover temporary file from an
                // earlier run instead of appending to it.
                sw = new StreamWriter(rewriteFile, false);
                foreach (string templine in templines)
                {
                    sw.WriteLine(templine);
                }
                // Set only after every line is written. If writing throws, the finally block sees
                // false and deletes the partial temporary file.
                iscreated = true;
            }
            catch (Exception ex)
            {
                Log.WriteDate("在 HPM_SCodeBuilder 的 汇编程序重写过程出错：");
                Log.WriteLine("重写文件 : {0}", rewriteFile);
                Log.WriteLine(ex.Message);
                Log.WriteLine(ex.StackTrace);

                return false;
            }
            finally
            {
                if (sw != null)
                    sw.Close();
                sw = null;
                if (iscreated == false && File.Exists(rewriteFile) == true)
                    File.Delete(rewriteFile);
            }

            #endregion

            try
            {
                // Overwrites the source with the rewritten text; a failed copy is logged and
                // reported as false.
                File.Copy(rewriteFile, sfile, true);
            }
            catch (Exception ex)
            {
                Log.WriteDate("在 HPM_SCodeBuilder 的 汇编程序拷贝过程出错：");
                Log.WriteLine("源文件 : {0}", rewriteFile);
                Log.WriteLine("目标文件 : {0}", sfile);
                Log.WriteLine(ex.Message);
                Log.WriteLine(ex.StackTrace);

                return false;
            }
            finally
            {
                // Runs after both success and failure of the copy, so the temporary file is
                // removed on either outcome.
                if (File.Exists(rewriteFile) == true)
                    File.Delete(rewriteFile);
            }
            // True means the source file now holds the relinked assembly.
            return true;
        }
    }
}
