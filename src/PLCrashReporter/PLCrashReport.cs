/*
 * Wraps the native PLCrashReport class, the record of one crash that the native library makes. A
 * caller wraps the report's handle and hands it to PLCrashReportTextFormatter; no other member is
 * bound.
 */
using System;
using System.ComponentModel;
using Foundation;
using ObjCRuntime;
using Messaging = ApiDefinition.Messaging;

namespace PLCrashReporter
{
	[Register ("PLCrashReport", true)]
	public class PLCrashReport : NSObject
	{
		static readonly IntPtr class_ptr = Class.GetHandle ("PLCrashReport");

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		[Export ("init")]
		public PLCrashReport () : base (NSObjectFlag.Empty)
		{
			IsDirectBinding = GetType ().Assembly == typeof (PLCrashReport).Assembly;
			if (IsDirectBinding) {
				InitializeHandle (Messaging.IntPtr_objc_msgSend (this.Handle, Selector.GetHandle ("init")), "init");
			} else {
				InitializeHandle (Messaging.IntPtr_objc_msgSendSuper (this.SuperHandle, Selector.GetHandle ("init")), "init");
			}
		}

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReport (NSObjectFlag t) : base (t)
		{
			IsDirectBinding = GetType ().Assembly == typeof (PLCrashReport).Assembly;
		}

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReport (IntPtr handle) : base (handle)
		{
			IsDirectBinding = GetType ().Assembly == typeof (PLCrashReport).Assembly;
		}

		public override IntPtr ClassHandle {
			get { return class_ptr; }
		}
	}
}
