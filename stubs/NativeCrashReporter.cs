/*
 * Stand-in for the native crash reporter library: its configuration, record, report and text
 * formatter classes, with only the selectors that the binding sends. Each init keeps its arguments,
 * read with the types of the binding's message signatures; strings and arrays are copied, as the
 * native copy properties do, and each getter answers what was kept. The native library is what
 * makes a report; here CreateReport plays that part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace ObjCRuntime
{
	public static class NativeCrashReporter
	{
		enum Kind { Int32, UInt32, Bool, UInt64, String, Array, Object }

		const ulong NSUTF8StringEncoding = 4;

		internal static void Define ()
		{
			var config = Record ("PLCrashReporterConfig", "initWithSignalHandlerType:symbolicationStrategy:", ("signalHandlerType", Kind.UInt32), ("symbolicationStrategy", Kind.UInt32));
			// BSD signal handler (0), no symbolication (0).
			config.ClassMethods ["defaultConfiguration"] = (self, args) => NativeRuntime.Send (NativeRuntime.New (config, 0).Handle, "initWithSignalHandlerType:symbolicationStrategy:", IntPtr.Zero, IntPtr.Zero);
			Record ("PLCrashReportApplicationInfo", "initWithApplicationIdentifier:applicationVersion:", ("applicationIdentifier", Kind.String), ("applicationVersion", Kind.String));
			Record ("PLCrashReportProcessorInfo", "initWithTypeEncoding:type:subtype:", ("typeEncoding", Kind.UInt32), ("type", Kind.UInt64), ("subtype", Kind.UInt64));
			Record ("PLCrashReportMachineInfo", "initWithModelName:processorInfo:processorCount:logicalProcessorCount:", ("modelName", Kind.String), ("processorInfo", Kind.Object), ("processorCount", Kind.UInt32), ("logicalProcessorCount", Kind.UInt32));
			Record ("PLCrashReportThreadInfo", "initWithThreadNumber:stackFrames:crashed:registers:", ("threadNumber", Kind.Int32), ("stackFrames", Kind.Array), ("crashed", Kind.Bool), ("registers", Kind.Array));
			var exception = Record ("PLCrashReportExceptionInfo", "initWithExceptionName:reason:stackFrames:", ("exceptionName", Kind.String), ("exceptionReason", Kind.String), ("stackFrames", Kind.Array));
			Init (exception, "initWithExceptionName:reason:", ("exceptionName", Kind.String), ("exceptionReason", Kind.String));
			Record ("PLCrashReportMachExceptionInfo", "initWithType:codes:", ("type", Kind.UInt64), ("codes", Kind.Array));
			NativeRuntime.Define ("PLCrashReport");

			var formatter = NativeRuntime.Define ("PLCrashReportTextFormatter");
			Init (formatter, "initWithTextFormat:stringEncoding:", ("textFormat", Kind.UInt32), ("stringEncoding", Kind.UInt64));
			formatter.Methods ["formatReport:error:"] = FormatReport;
			// Both formatting paths call Format, which never reads the kept text format. Every
			// format therefore gives the same plain listing, unlike the library, whose iOS format
			// writes Apple's crash log layout.
			formatter.ClassMethods ["stringValueForCrashReport:withTextFormat:"] = (self, args) => NativeRuntime.NewString (Format (args [0]), 0);
		}

		/// <summary>
		/// Makes a native report of one crash from the records' handles; a zero handle is a record the
		/// report lacks. The report is handed back unowned: wrap it with Runtime.GetNSObject.
		/// </summary>
		public static IntPtr CreateReport (IntPtr applicationInfo, IntPtr machineInfo, IntPtr exceptionInfo, IntPtr machExceptionInfo, params IntPtr [] threads)
		{
			var report = NativeRuntime.New ("PLCrashReport", 0);
			report.Ivars ["applicationInfo"] = report.Own (NativeRuntime.Retain (applicationInfo));
			report.Ivars ["machineInfo"] = report.Own (NativeRuntime.Retain (machineInfo));
			report.Ivars ["exceptionInfo"] = report.Own (NativeRuntime.Retain (exceptionInfo));
			report.Ivars ["machExceptionInfo"] = report.Own (NativeRuntime.Retain (machExceptionInfo));
			report.Ivars ["threads"] = report.Own (NativeRuntime.NewArray (threads, 1));
			return report.Handle;
		}

		static NativeClass Record (string name, string init, params (string Name, Kind Kind) [] ivars)
		{
			var cls = NativeRuntime.Define (name);
			Init (cls, init, ivars);
			foreach (var ivar in ivars)
				cls.Methods [ivar.Name] = (self, args) => NativeRuntime.Object (self).Ivars.GetValueOrDefault (ivar.Name);
			return cls;
		}

		static void Init (NativeClass cls, string selector, params (string Name, Kind Kind) [] ivars)
		{
			cls.Methods [selector] = (self, args) => {
				var obj = NativeRuntime.Object (self);
				for (int i = 0; i < ivars.Length; i++)
					obj.Ivars [ivars [i].Name] = Keep (obj, args [i], ivars [i].Kind);
				return self;
			};
		}

		static IntPtr Keep (NativeObject obj, IntPtr arg, Kind kind)
		{
			switch (kind) {
			case Kind.Int32:
				return (int) arg;
			case Kind.UInt32:
			case Kind.Bool:
				return (IntPtr) (uint) arg;
			case Kind.String:
				return obj.Own (NativeRuntime.NewString (NativeRuntime.Object (arg).Text, 1));
			case Kind.Array:
				return obj.Own (NativeRuntime.NewArray (NativeRuntime.Object (arg).Items, 1));
			case Kind.Object:
				return obj.Own (NativeRuntime.Retain (arg));
			default:
				return arg;
			}
		}

		static IntPtr FormatReport (IntPtr self, IntPtr [] args)
		{
			string text = Format (args [0]);
			// Here any encoding other than UTF-8 (4) gives a fresh NSError and no data. The
			// library instead encodes the text with whatever encoding it was given.
			if ((ulong) NativeRuntime.Object (self).Ivars ["stringEncoding"] != NSUTF8StringEncoding) {
				Marshal.WriteIntPtr (args [1], NativeRuntime.New ("NSError", 0).Handle);
				return IntPtr.Zero;
			}
			var data = NativeRuntime.New ("NSData", 0);
			data.Bytes = Encoding.UTF8.GetBytes (text);
			return data.Handle;
		}

		static string Format (IntPtr report)
		{
			var ivars = NativeRuntime.Object (report).Ivars;
			var text = new StringBuilder ();
			IntPtr app = ivars.GetValueOrDefault ("applicationInfo");
			if (app != IntPtr.Zero) {
				text.AppendLine ($"Identifier: {Text (app, "applicationIdentifier")}");
				text.AppendLine ($"Version: {Text (app, "applicationVersion")}");
			}
			IntPtr machine = ivars.GetValueOrDefault ("machineInfo");
			if (machine != IntPtr.Zero) {
				text.AppendLine ($"Hardware Model: {Text (machine, "modelName")}");
				IntPtr processor = NativeRuntime.Send (machine, "processorInfo");
				if (processor != IntPtr.Zero)
					text.AppendLine ($"Code Type: type {(ulong) NativeRuntime.Send (processor, "type")}, subtype {(ulong) NativeRuntime.Send (processor, "subtype")}");
				text.AppendLine ($"Processors: {(uint) NativeRuntime.Send (machine, "processorCount")} ({(uint) NativeRuntime.Send (machine, "logicalProcessorCount")} logical)");
			}
			IntPtr exception = ivars.GetValueOrDefault ("exceptionInfo");
			if (exception != IntPtr.Zero) {
				text.AppendLine ($"Exception Name: {Text (exception, "exceptionName")}");
				text.AppendLine ($"Exception Reason: {Text (exception, "exceptionReason")}");
			}
			IntPtr mach = ivars.GetValueOrDefault ("machExceptionInfo");
			if (mach != IntPtr.Zero)
				text.AppendLine ($"Mach Exception: type {(ulong) NativeRuntime.Send (mach, "type")}, codes {Describe (NativeRuntime.Send (mach, "codes"))}");
			IntPtr threads = ivars.GetValueOrDefault ("threads");
			foreach (var thread in threads == IntPtr.Zero ? Array.Empty<IntPtr> () : NativeRuntime.Object (threads).Items) {
				int number = (int) NativeRuntime.Send (thread, "threadNumber");
				text.AppendLine ();
				text.AppendLine ($"Thread {number}{((uint) NativeRuntime.Send (thread, "crashed") != 0 ? " Crashed" : "")}:");
				var frames = NativeRuntime.Object (NativeRuntime.Send (thread, "stackFrames")).Items;
				for (int i = 0; i < frames.Length; i++)
					text.AppendLine ($"{i}  {Describe (frames [i])}");
				text.AppendLine ($"Thread {number} registers: {Describe (NativeRuntime.Send (thread, "registers"))}");
			}
			return text.ToString ();
		}

		static string Text (IntPtr receiver, string selector)
		{
			return NativeRuntime.Object (NativeRuntime.Send (receiver, selector)).Text;
		}

		static string Describe (IntPtr handle)
		{
			var obj = NativeRuntime.Object (handle);
			if (obj.Items != null)
				return string.Join (" ", obj.Items.Select (Describe));
			return obj.Text ?? obj.Class.Name;
		}
	}
}
