/*
 * Wraps the native text formatter class and two exported string constants. The instance path creates
 * a formatter for a format and encoding, then calls FormatReport to get the report as encoded bytes.
 * StringValueForCrashReport returns text in one static call without creating a formatter. The
 * constants are read straight from native symbols.
 */
using System;
using System.ComponentModel;
using Foundation;
using ObjCRuntime;
using Messaging = ApiDefinition.Messaging;

namespace PLCrashReporter
{
	/*
	 * @description The PLCrashReportTextFormatter can be used to create text representations of the report data, providing
	 * a human-readable lossy encoding of the report.
	 */
	[Register ("PLCrashReportTextFormatter", true)]
	public class PLCrashReportTextFormatter : NSObject
	{
		static readonly IntPtr class_ptr = Class.GetHandle ("PLCrashReportTextFormatter");
		const string selFormatReportError_ = "formatReport:error:";
		const string selInitWithTextFormatStringEncoding_ = "initWithTextFormat:stringEncoding:";
		const string selStringValueForCrashReportWithTextFormat_ = "stringValueForCrashReport:withTextFormat:";

		static NSString _PLCrashReporterErrorDomain;
		static NSString _PLCrashReporterException;

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReportTextFormatter (NSObjectFlag t) : base (t)
		{
			IsDirectBinding = GetType ().Assembly == typeof (PLCrashReportTextFormatter).Assembly;
		}

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReportTextFormatter (IntPtr handle) : base (handle)
		{
			IsDirectBinding = GetType ().Assembly == typeof (PLCrashReportTextFormatter).Assembly;
		}

		/*
		 * Create a new text formatter instance using @a textFormat and @a stringEncoding.
		 *
		 * @param textFormat Text format to use when formatting the crash report for display.
		 * @param stringEncoding The string encoding to use when formatting the crash report for display.
		 */
		[Export ("initWithTextFormat:stringEncoding:")]
		public PLCrashReportTextFormatter (PLCrashReportTextFormat textFormat, NSStringEncoding stringEncoding) : base (NSObjectFlag.Empty)
		{
			IsDirectBinding = GetType ().Assembly == typeof (PLCrashReportTextFormatter).Assembly;
			if (IsDirectBinding) {
				InitializeHandle (Messaging.IntPtr_objc_msgSend_UInt32_UInt64 (this.Handle, Selector.GetHandle (selInitWithTextFormatStringEncoding_), (uint)textFormat, (ulong)stringEncoding), selInitWithTextFormatStringEncoding_);
			} else {
				InitializeHandle (Messaging.IntPtr_objc_msgSendSuper_UInt32_UInt64 (this.SuperHandle, Selector.GetHandle (selInitWithTextFormatStringEncoding_), (uint)textFormat, (ulong)stringEncoding), selInitWithTextFormatStringEncoding_);
			}
		}

		public override IntPtr ClassHandle {
			get { return class_ptr; }
		}

		/*
		 * Format a human-readable text version of the crash report.
		 *
		 *  @param report The report to format
		 *  @param outError A pointer to an NSError object variable. If an error occurs, this pointer will contain an error object
		 *  indicating why the crash report could not be serialized.
		 *
		 *  @return Returns a human readable version of the crash report on success, nil on failure.
		 */
		[Export ("formatReport:error:")]
		public virtual NSData FormatReport (PLCrashReport report, out NSError outError)
		{
			if (report == null)
				throw new ArgumentNullException ("report");
			IntPtr outErrorValue = IntPtr.Zero;
			IntPtr ret;
			if (IsDirectBinding) {
				ret = Messaging.IntPtr_objc_msgSend_IntPtr_ref_IntPtr (this.Handle, Selector.GetHandle (selFormatReportError_), report.Handle, ref outErrorValue);
			} else {
				ret = Messaging.IntPtr_objc_msgSendSuper_IntPtr_ref_IntPtr (this.SuperHandle, Selector.GetHandle (selFormatReportError_), report.Handle, ref outErrorValue);
			}
			outError = Runtime.GetNSObject<NSError> (outErrorValue);
			return Runtime.GetNSObject<NSData> (ret);
		}

		/*
		 * Formats a crash report as iOS-compatible text.
		 *
		 * @param report The report to format
		 * @param textFormat Format string
		 */
		[Export ("stringValueForCrashReport:withTextFormat:")]
		public static string StringValueForCrashReport (PLCrashReport report, PLCrashReportTextFormat textFormat)
		{
			if (report == null)
				throw new ArgumentNullException ("report");
			return NSString.FromHandle (Messaging.IntPtr_objc_msgSend_IntPtr_UInt32 (class_ptr, Selector.GetHandle (selStringValueForCrashReportWithTextFormat_), report.Handle, (uint)textFormat));
		}

		/// <summary>
		/// Read-only static property bound to a native global. "__Internal" looks the symbol up in
		/// the app's own linked binary rather than in a separately loaded library.
		/// </summary>
		[Field ("PLCrashReporterErrorDomain", "__Internal")]
		public static NSString PLCrashReporterErrorDomain {
			get {
				if (_PLCrashReporterErrorDomain == null)
					_PLCrashReporterErrorDomain = Dlfcn.GetStringConstant (Dlfcn.dlopen (null, 0), "PLCrashReporterErrorDomain");
				return _PLCrashReporterErrorDomain;
			}
		}

		/// <summary>
		/// Also resolved from the app's own binary, and it exposes the library's exception name
		/// constant.
		/// </summary>
		[Field ("PLCrashReporterException", "__Internal")]
		public static NSString PLCrashReporterException {
			get {
				if (_PLCrashReporterException == null)
					_PLCrashReporterException = Dlfcn.GetStringConstant (Dlfcn.dlopen (null, 0), "PLCrashReporterException");
				return _PLCrashReporterException;
			}
		}
	}
}
