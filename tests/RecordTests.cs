using System;
using Foundation;
using PLCrashReporter;
using Xunit;

namespace Tests
{
	public class RecordTests
	{
		[Fact]
		public void ConfigurationReadsBack ()
		{
			var defaults = PLCrashReporterConfig.DefaultConfiguration;
			Assert.Equal (PLCrashReporterSignalHandlerType.BSD, defaults.SignalHandlerType);
			Assert.Equal (PLCrashReporterSymbolicationStrategy.None, defaults.SymbolicationStrategy);

			var config = new PLCrashReporterConfig (PLCrashReporterSignalHandlerType.Mach, PLCrashReporterSymbolicationStrategy.All);
			Assert.Equal (PLCrashReporterSignalHandlerType.Mach, config.SignalHandlerType);
			Assert.Equal (PLCrashReporterSymbolicationStrategy.All, config.SymbolicationStrategy);
		}

		[Fact]
		public void ApplicationReadsBackAfterTheBindingReleasedItsStrings ()
		{
			var app = new PLCrashReportApplicationInfo ("com.example.app", "1.2.3");
			Assert.Equal ("com.example.app", app.ApplicationIdentifier);
			Assert.Equal ("1.2.3", app.ApplicationVersion);
		}

		[Fact]
		public void ProcessorReadsBackValuesAboveTwoToThe32 ()
		{
			// The value (1UL << 32) + 12 is 4294967308. If it were narrowed to 32 bits on the way
			// in or out, it would read back as 12, and the assertion would fail.
			var processor = new PLCrashReportProcessorInfo (PLCrashReportProcessorTypeEncoding.Mach, (1UL << 32) + 12, (1UL << 40) + 1);
			Assert.Equal (PLCrashReportProcessorTypeEncoding.Mach, processor.TypeEncoding);
			Assert.Equal ((1UL << 32) + 12, processor.Type);
			Assert.Equal ((1UL << 40) + 1, processor.Subtype);
		}

		[Fact]
		public void MachineReadsBackAndGivesTheSameProcessor ()
		{
			var processor = new PLCrashReportProcessorInfo (PLCrashReportProcessorTypeEncoding.Mach, 12, 1);
			var machine = new PLCrashReportMachineInfo ("iPhone10,1", processor, 6, 12);
			Assert.Equal ("iPhone10,1", machine.ModelName);
			Assert.Equal (6u, machine.ProcessorCount);
			Assert.Equal (12u, machine.LogicalProcessorCount);
			Assert.Same (processor, machine.ProcessorInfo);
		}

		[Fact]
		public void ThreadReadsBack ()
		{
			var frames = Strings ("main + 12", "start + 4");
			var registers = Strings ("pc=0x1000");
			var thread = new PLCrashReportThreadInfo (-3, frames, true, registers);
			Assert.Equal (-3, thread.ThreadNumber);
			// Equal compares the arrays element by element, and the stub's NSObject does not
			// override Equals. The check therefore holds only if the same wrappers come back for
			// the kept handles.
			Assert.Equal (frames, thread.StackFrames);
			Assert.True (thread.Crashed);
			Assert.Equal (registers, thread.Registers);
			// Empty frame and register arrays are accepted; only null arrays throw, as tested
			// below.
			Assert.False (new PLCrashReportThreadInfo (1, Strings (), false, Strings ()).Crashed);
		}

		[Fact]
		public void ExceptionReadsBackFromBothConstructors ()
		{
			var plain = new PLCrashReportExceptionInfo ("NSRangeException", "index 3 beyond bounds");
			Assert.Equal ("NSRangeException", plain.ExceptionName);
			Assert.Equal ("index 3 beyond bounds", plain.ExceptionReason);
			Assert.Null (plain.StackFrames);

			var frames = Strings ("objc_exception_throw");
			var framed = new PLCrashReportExceptionInfo ("NSInvalidArgumentException", "nil key", frames);
			Assert.Equal ("NSInvalidArgumentException", framed.ExceptionName);
			Assert.Equal ("nil key", framed.ExceptionReason);
			Assert.Equal (frames, framed.StackFrames);
		}

		[Fact]
		public void MachExceptionReadsBack ()
		{
			var codes = Strings ("0x1", "0x2");
			// The value (1UL << 36) + 1 also checks that the Mach exception type keeps its bits
			// above 32.
			var mach = new PLCrashReportMachExceptionInfo ((1UL << 36) + 1, codes);
			Assert.Equal ((1UL << 36) + 1, mach.Type);
			Assert.Equal (codes, mach.Codes);
		}

		[Fact]
		public void NullArgumentsThrowNamingTheArgument ()
		{
			var none = Strings ();
			var processor = new PLCrashReportProcessorInfo (PLCrashReportProcessorTypeEncoding.Unknown, 0, 0);
			// Each check passes null for exactly one argument and expects ParamName to name that
			// argument, for example "applicationIdentifier" rather than "applicationVersion".
			Assert.Equal ("applicationIdentifier", Assert.Throws<ArgumentNullException> (() => new PLCrashReportApplicationInfo (null, "1")).ParamName);
			Assert.Equal ("applicationVersion", Assert.Throws<ArgumentNullException> (() => new PLCrashReportApplicationInfo ("a", null)).ParamName);
			Assert.Equal ("modelName", Assert.Throws<ArgumentNullException> (() => new PLCrashReportMachineInfo (null, processor, 1, 1)).ParamName);
			Assert.Equal ("processorInfo", Assert.Throws<ArgumentNullException> (() => new PLCrashReportMachineInfo ("m", null, 1, 1)).ParamName);
			Assert.Equal ("stackFrames", Assert.Throws<ArgumentNullException> (() => new PLCrashReportThreadInfo (0, null, false, none)).ParamName);
			Assert.Equal ("registers", Assert.Throws<ArgumentNullException> (() => new PLCrashReportThreadInfo (0, none, false, null)).ParamName);
			Assert.Equal ("name", Assert.Throws<ArgumentNullException> (() => new PLCrashReportExceptionInfo (null, "r")).ParamName);
			Assert.Equal ("reason", Assert.Throws<ArgumentNullException> (() => new PLCrashReportExceptionInfo ("n", null, none)).ParamName);
			Assert.Equal ("stackFrames", Assert.Throws<ArgumentNullException> (() => new PLCrashReportExceptionInfo ("n", "r", null)).ParamName);
			Assert.Equal ("codes", Assert.Throws<ArgumentNullException> (() => new PLCrashReportMachExceptionInfo (1, null)).ParamName);
		}

		class CallerApplicationInfo : PLCrashReportApplicationInfo
		{
			public CallerApplicationInfo (string applicationIdentifier, string applicationVersion) : base (applicationIdentifier, applicationVersion)
			{
			}

			/// <summary>
			/// Exposes the protected IsDirectBinding so the test can assert which path was taken.
			/// </summary>
			public bool Direct => IsDirectBinding;
		}

		/// <summary>
		/// Checks that a constructor with a bool and two arrays also works through the super path.
		/// </summary>
		class CallerThreadInfo : PLCrashReportThreadInfo
		{
			public CallerThreadInfo (int threadNumber, NSObject [] stackFrames, bool crashed, NSObject [] registers) : base (threadNumber, stackFrames, crashed, registers)
			{
			}
		}

		[Fact]
		public void CallersSubclassGoesThroughSuperAndReadsBack ()
		{
			var app = new CallerApplicationInfo ("com.example.sub", "9");
			Assert.False (app.Direct);
			Assert.Equal ("com.example.sub", app.ApplicationIdentifier);
			Assert.Equal ("9", app.ApplicationVersion);

			var frames = Strings ("f");
			var thread = new CallerThreadInfo (7, frames, true, Strings ("r"));
			Assert.Equal (7, thread.ThreadNumber);
			Assert.True (thread.Crashed);
			Assert.Equal (frames, thread.StackFrames);
		}

		[Fact]
		public void DisposeZeroesHandle ()
		{
			var app = new PLCrashReportApplicationInfo ("a", "b");
			Assert.NotEqual (IntPtr.Zero, app.Handle);
			// NSObject.Dispose releases the native object and sets Handle to zero; a second
			// Dispose would return at once because Handle is already zero.
			app.Dispose ();
			Assert.Equal (IntPtr.Zero, app.Handle);
		}

		[Fact]
		public void EnumsHoldTheNativeNumbers ()
		{
			// ARM and ARMv6 are two names for one value, and the next assertion pins that value at
			// 2.
			Assert.Equal (PLCrashReportArchitecture.ARMv6, PLCrashReportArchitecture.ARM);
			Assert.Equal (2u, (uint) PLCrashReportArchitecture.ARM);
			Assert.Equal (3u, (uint) PLCrashReportArchitecture.PPC);
			Assert.Equal (6u, (uint) PLCrashReportArchitecture.Unknown);
			Assert.Equal (3u, (uint) PLCrashReporterSymbolicationStrategy.All);
		}

		/// <summary>
		/// Each NSString made here owns the native string it creates, and the returned array holds
		/// the wrappers in the order the texts were given.
		/// </summary>
		internal static NSObject [] Strings (params string [] texts)
		{
			return Array.ConvertAll (texts, text => (NSObject) new NSString (text));
		}
	}
}
