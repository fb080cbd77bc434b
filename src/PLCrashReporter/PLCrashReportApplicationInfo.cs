/*
 * Wraps the native PLCrashReportApplicationInfo class so managed code can build one from an
 * identifier and a version string and read both back. Every constructor first sets
 * IsDirectBinding, and every later call uses that flag to decide whether its selector goes to the
 * object itself or through SuperHandle. No managed copy of the values is kept; each getter sends a
 * fresh message to the native object.
 */
using System;
using System.ComponentModel;
using Foundation;
using ObjCRuntime;
using Messaging = ApiDefinition.Messaging;

namespace PLCrashReporter
{
	[Register ("PLCrashReportApplicationInfo", true)]
	public class PLCrashReportApplicationInfo : NSObject
	{
		/// <summary>
		/// Resolved once by name when the type is first used; ClassHandle returns it so the runtime
		/// knows which native class backs this type.
		/// </summary>
		static readonly IntPtr class_ptr = Class.GetHandle ("PLCrashReportApplicationInfo");
		const string selApplicationIdentifier = "applicationIdentifier";
		const string selApplicationVersion = "applicationVersion";
		const string selInitWithApplicationIdentifierApplicationVersion_ = "initWithApplicationIdentifier:applicationVersion:";

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		[Export ("init")]
		public PLCrashReportApplicationInfo () : base (NSObjectFlag.Empty)
		{
			// This is true only when the runtime type is declared in this class's own assembly. A
			// subclass from another assembly gets false, so its init goes through SuperHandle to
			// the native superclass implementation.
			IsDirectBinding = GetType ().Assembly == typeof (PLCrashReportApplicationInfo).Assembly;
			if (IsDirectBinding) {
				InitializeHandle (Messaging.IntPtr_objc_msgSend (this.Handle, Selector.GetHandle ("init")), "init");
			} else {
				InitializeHandle (Messaging.IntPtr_objc_msgSendSuper (this.SuperHandle, Selector.GetHandle ("init")), "init");
			}
		}

		/// <summary>
		/// Creates no native object and only sets the binding flag, for callers that supply the
		/// native object themselves.
		/// </summary>
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReportApplicationInfo (NSObjectFlag t) : base (t)
		{
			IsDirectBinding = GetType ().Assembly == typeof (PLCrashReportApplicationInfo).Assembly;
		}

		/// <summary>
		/// Wraps a native object that already exists at handle rather than allocating a new one.
		/// </summary>
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReportApplicationInfo (IntPtr handle) : base (handle)
		{
			IsDirectBinding = GetType ().Assembly == typeof (PLCrashReportApplicationInfo).Assembly;
		}

		[Export ("initWithApplicationIdentifier:applicationVersion:")]
		public PLCrashReportApplicationInfo (string applicationIdentifier, string applicationVersion) : base (NSObjectFlag.Empty)
		{
			// The parameter name reported is the selector constant, which matches the argument's
			// name.
			if (applicationIdentifier == null)
				throw new ArgumentNullException (selApplicationIdentifier);
			if (applicationVersion == null)
				throw new ArgumentNullException (selApplicationVersion);
			IntPtr nsApplicationIdentifier = NSString.CreateNative (applicationIdentifier);
			IntPtr nsApplicationVersion = NSString.CreateNative (applicationVersion);
 			IsDirectBinding = GetType ().Assembly == typeof (PLCrashReportApplicationInfo).Assembly;
			if (IsDirectBinding) {
				InitializeHandle (Messaging.IntPtr_objc_msgSend_IntPtr_IntPtr (this.Handle, Selector.GetHandle (selInitWithApplicationIdentifierApplicationVersion_), nsApplicationIdentifier, nsApplicationVersion), selInitWithApplicationIdentifierApplicationVersion_);
			} else {
				InitializeHandle (Messaging.IntPtr_objc_msgSendSuper_IntPtr_IntPtr (SuperHandle, Selector.GetHandle (selInitWithApplicationIdentifierApplicationVersion_), nsApplicationIdentifier, nsApplicationVersion), selInitWithApplicationIdentifierApplicationVersion_);
			}
			// The native strings are released only after the init message returns, so both stay
			// valid for the whole call.
			NSString.ReleaseNative (nsApplicationIdentifier);
			NSString.ReleaseNative (nsApplicationVersion);
		}

		public override IntPtr ClassHandle {
			get { return class_ptr; }
		}
		[Export ("applicationIdentifier")]
		public virtual string ApplicationIdentifier {
			get {
				if (IsDirectBinding) {
					return NSString.FromHandle (Messaging.IntPtr_objc_msgSend (this.Handle, Selector.GetHandle (selApplicationIdentifier)));
				} else {
					return NSString.FromHandle (Messaging.IntPtr_objc_msgSendSuper (this.SuperHandle, Selector.GetHandle (selApplicationIdentifier)));
				}
			}
		}
		[Export ("applicationVersion")]
		public virtual string ApplicationVersion {
			get {
				if (IsDirectBinding) {
					return NSString.FromHandle (Messaging.IntPtr_objc_msgSend (this.Handle, Selector.GetHandle (selApplicationVersion)));
				} else {
					return NSString.FromHandle (Messaging.IntPtr_objc_msgSendSuper (this.SuperHandle, Selector.GetHandle (selApplicationVersion)));
				}
			}
		}
	}
}
