/*
 * Binding definition from which the Xamarin generator builds a managed wrapper for the native text
 * formatter class and two exported string constants. The instance path creates a formatter for a
 * format and encoding, then calls FormatReport to get the report as encoded bytes.
 * StringValueForCrashReport returns text in one static call without creating a formatter. The
 * constants are read straight from native symbols.
 */
using System;

using Foundation;
using ObjCRuntime;

namespace PLCrashReporter
{
    /*
     * @description The PLCrashReportTextFormatter can be used to create text representations of the report data, providing
     * a human-readable lossy encoding of the report.
     */
    [BaseType(typeof(NSObject))]
    interface PLCrashReportTextFormatter
    {
        /*
         * Create a new text formatter instance using @a textFormat and @a stringEncoding.
         *
         * @param textFormat Text format to use when formatting the crash report for display.
         * @param stringEncoding The string encoding to use when formatting the crash report for display.
         */
        [Export("initWithTextFormat:stringEncoding:")]
        IntPtr Constructor(PLCrashReportTextFormat textFormat, NSStringEncoding stringEncoding);

        /*
         * Format a human-readable text version of the crash report.
         *
         *  @param report The report to format
         *  @param outError A pointer to an NSError object variable. If an error occurs, this pointer will contain an error object
         *  indicating why the crash report could not be serialized.
         *
         *  @return Returns a human readable version of the crash report on success, nil on failure.
         */
        [Export("formatReport:error:")]
        NSData FormatReport(PLCrashReport report, [NullAllowed] out NSError outError);

        /*
         * Formats a crash report as iOS-compatible text.
         *
         * @param report The report to format
         * @param textFormat Format string
         */
        [Static, Export("stringValueForCrashReport:withTextFormat:")]
        string StringValueForCrashReport(PLCrashReport report, PLCrashReportTextFormat textFormat);

        /// <summary>
        /// Read-only static property bound to a native global. "__Internal" looks the symbol up in
        /// the app's own linked binary rather than in a separately loaded library.
        /// </summary>
        [Static, Field("PLCrashReporterErrorDomain", "__Internal")]
        NSString PLCrashReporterErrorDomain { get; }

        /// <summary>
        /// Also resolved from the app's own binary, and it exposes the library's exception name
        /// constant.
        /// </summary>
        [Static, Field("PLCrashReporterException", "__Internal")]
        NSString PLCrashReporterException { get; }
    }
}
