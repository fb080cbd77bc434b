/*
 * Builds a default and a custom crash reporter configuration and prints their settings. It then
 * builds the records of one crash: application, machine with its processor, two threads, an
 * exception and a Mach exception. NativeCrashReporter.CreateReport joins the records' handles into
 * one report, which is wrapped and formatted as iOS text in UTF-8. The resulting bytes are
 * printed, followed by two string constants that the formatter type exposes.
 */
using System;
using System.Text;
using Foundation;
using ObjCRuntime;
using PLCrashReporter;

namespace Example
{
	static class Program
	{
		static void Main ()
		{
			var defaults = PLCrashReporterConfig.DefaultConfiguration;
			Console.WriteLine ($"Default configuration: {defaults.SignalHandlerType} signal handler, {defaults.SymbolicationStrategy} symbolication");
			var config = new PLCrashReporterConfig (PLCrashReporterSignalHandlerType.Mach, PLCrashReporterSymbolicationStrategy.All);
			Console.WriteLine ($"Configuration: {config.SignalHandlerType} signal handler, {config.SymbolicationStrategy} symbolication");

			var app = new PLCrashReportApplicationInfo ("com.example.notes", "2.4.1");
			var processor = new PLCrashReportProcessorInfo (PLCrashReportProcessorTypeEncoding.Mach, 16777228, 2);
			var machine = new PLCrashReportMachineInfo ("iPhone14,2", processor, 6, 6);
			// Thread 0 is the one marked crashed, so the formatted text heads it "Thread 0
			// Crashed:" and lists its two frames with indexes 0 and 1.
			var crashed = new PLCrashReportThreadInfo (0, Strings ("Notes -[NoteList noteAtIndex:] + 48", "Notes main + 120"), true, Strings ("pc=0x100a3c5d0", "sp=0x16f5ab2c0"));
			var idle = new PLCrashReportThreadInfo (1, Strings ("libsystem_kernel mach_msg_trap + 8"), false, Strings ("pc=0x1b8d4e954"));
			var exception = new PLCrashReportExceptionInfo ("NSRangeException", "index 7 beyond bounds [0 .. 4]");
			var mach = new PLCrashReportMachExceptionInfo (6, Strings ("0x0", "0x0"));

			// The native library makes the report; here the stand-in plays that part.
			var report = Runtime.GetNSObject<PLCrashReport> (NativeCrashReporter.CreateReport (app.Handle, machine.Handle, exception.Handle, mach.Handle, crashed.Handle, idle.Handle));
			var formatter = new PLCrashReportTextFormatter (PLCrashReportTextFormat.iOS, NSStringEncoding.UTF8);
			var text = formatter.FormatReport (report, out NSError error);
			// A failed format hands back no data and sets error, so error is checked before text
			// is used.
			if (error != null)
				throw new InvalidOperationException ("The report could not be formatted.");
			Console.WriteLine ();
			// The bytes decode as UTF-8 because that is the encoding the formatter was given
			// above.
			Console.WriteLine (Encoding.UTF8.GetString (text.ToArray ()));

			Console.WriteLine ($"Error domain: {PLCrashReportTextFormatter.PLCrashReporterErrorDomain}");
			Console.WriteLine ($"Exception name: {PLCrashReportTextFormatter.PLCrashReporterException}");
		}

		static NSObject [] Strings (params string [] texts)
		{
			// Each NSString wrapper owns the native string it creates, so the array can be handed
			// straight to a record constructor.
			return Array.ConvertAll (texts, text => (NSObject) new NSString (text));
		}
	}
}
