/*
 * Checks the text formatter against one complete report built by Report. Each recorded value must
 * appear in the formatted text, and the class method must give identical text. A null report must
 * throw naming "report", an unsupported encoding must give no data and an error, and the two
 * string constants must read their native values. The Strings helper comes from RecordTests
 * through the static using.
 */
using System;
using System.Text;
using Foundation;
using ObjCRuntime;
using PLCrashReporter;
using Xunit;
using static Tests.RecordTests;

namespace Tests
{
	public class FormatterTests
	{
		static PLCrashReport Report ()
		{
			var app = new PLCrashReportApplicationInfo ("com.example.app", "1.2.3");
			var processor = new PLCrashReportProcessorInfo (PLCrashReportProcessorTypeEncoding.Mach, 16777228, 2);
			var machine = new PLCrashReportMachineInfo ("iPhone10,1", processor, 6, 12);
			var exception = new PLCrashReportExceptionInfo ("NSRangeException", "index 3 beyond bounds");
			var mach = new PLCrashReportMachExceptionInfo (1, Strings ("0x1", "0x2"));
			var crashed = new PLCrashReportThreadInfo (0, Strings ("main + 12", "start + 4"), true, Strings ("pc=0x1000"));
			var other = new PLCrashReportThreadInfo (1, Strings ("mach_msg_trap"), false, Strings ("sp=0x2000"));
			return Runtime.GetNSObject<PLCrashReport> (NativeCrashReporter.CreateReport (app.Handle, machine.Handle, exception.Handle, mach.Handle, crashed.Handle, other.Handle));
		}

		[Fact]
		public void FormatsEveryRecordOfTheReport ()
		{
			var report = Report ();
			var formatter = new PLCrashReportTextFormatter (PLCrashReportTextFormat.iOS, NSStringEncoding.UTF8);
			var data = formatter.FormatReport (report, out NSError error);
			Assert.Null (error);
			string text = Encoding.UTF8.GetString (data.ToArray ());
			// The expected "Processors: 6 (12 logical)" comes from the machine's counts 6 and 12,
			// and "type 1, codes 0x1 0x2" from the Mach exception's type and its two code strings
			// joined by spaces.
			foreach (var value in new [] { "com.example.app", "1.2.3", "iPhone10,1", "16777228", "subtype 2", "Processors: 6 (12 logical)", "NSRangeException", "index 3 beyond bounds", "type 1, codes 0x1 0x2", "Thread 0 Crashed:", "main + 12", "start + 4", "pc=0x1000", "Thread 1:", "mach_msg_trap", "sp=0x2000" })
				Assert.Contains (value, text);
			Assert.Equal (text, PLCrashReportTextFormatter.StringValueForCrashReport (report, PLCrashReportTextFormat.iOS));

			Assert.Equal ("report", Assert.Throws<ArgumentNullException> (() => formatter.FormatReport (null, out error)).ParamName);
			Assert.Equal ("report", Assert.Throws<ArgumentNullException> (() => PLCrashReportTextFormatter.StringValueForCrashReport (null, PLCrashReportTextFormat.iOS)).ParamName);
		}

		[Fact]
		public void FailedFormatGivesNoDataAndAnError ()
		{
			var formatter = new PLCrashReportTextFormatter (PLCrashReportTextFormat.iOS, (NSStringEncoding) 99);
			Assert.Null (formatter.FormatReport (Report (), out NSError error));
			Assert.NotNull (error);
		}

		[Fact]
		public void ConstantsReadTheirNativeValues ()
		{
			Assert.Equal ("PLCrashReporterErrorDomain", PLCrashReportTextFormatter.PLCrashReporterErrorDomain.ToString ());
			Assert.Equal ("PLCrashReporterException", PLCrashReportTextFormatter.PLCrashReporterException.ToString ());
		}
	}
}
