/*
 * Declares uint-backed enums that mirror the native library's integer constants, so a value keeps
 * the same number when it crosses into or out of native calls. Most number their members from zero
 * in order, but the symbolication strategy is a set of bit flags that can be combined.
 */
using System;

namespace PLCrashReporter
{
    /* *
     * The CPU architectures supported by PLCrashReporter
     * */
    public enum PLCrashReportArchitecture : uint
    {
        X86_32 = 0,
        X86_64,
        ARMv6,
        /// <summary>
        /// ARM is an alias with the same value as ARMv6, which is 2. Because of this, a switch
        /// statement cannot have separate case labels for the two names.
        /// </summary>
        ARM = ARMv6, // Binary/API compatible
        /// <summary>
        /// Implicit numbering continues from the alias, so PPC is 3, PPC64 is 4, ARMv7 is 5 and
        /// Unknown is 6. Adding or reordering members would move these numbers away from the native
        /// ones.
        /// </summary>
        PPC,
        PPC64,
        ARMv7,
        Unknown
    }

    /* *
     * Operating System Encodings
     * */
    public enum PLCrashReportOperatingSystem : uint
    {
        MacOSX = 0,
        iPhoneOS,
        iPhoneSimulator,
        Unknown
    }

    /* *
     * Encodings defined for `PLCrashReportProcessorInfo.TypeEncoding`.
    */
    public enum PLCrashReportProcessorTypeEncoding : uint
    {
        Unknown = 0,
        Mach = 1
    }

    /* *
	 * A pre-defined PLCrashReportTextFormat.
	 * */
    public enum PLCrashReportTextFormat : uint
    {
        iOS = 0
    }

    /* *
     * Possible error codes returned by PLCrashReporter.
     * */
    public enum PLCrashReporterError : uint
    {
        Unknown = 0,
        OperatingSystem = 1,
        CrashReportInvalid = 2,
        ResourceBusy = 3,
    }

    /* *
     * The signal handler to use.
     * */
    public enum PLCrashReporterSignalHandlerType : uint
    {
        BSD = 0,
        Mach = 1,
    }

    /* *
     * Specify the symbol lookup strategy. The given strategies may be or'd
     * together to provide multiple lookup methods. Any enabled strategy
     * with a hit will terminate further symbol lookups.
     */
    public enum PLCrashReporterSymbolicationStrategy : uint
    {
        None = 0x0,
        SymbolTable = 1 << 0,
        ObjC = 1 << 1,
        /// <summary>
        /// All is 1 | 2 = 3. Test for a single strategy with a bitwise AND. HasFlag(None) is always
        /// true because None is zero.
        /// </summary>
        All = SymbolTable | ObjC
    }
}
