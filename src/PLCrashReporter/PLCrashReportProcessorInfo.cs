/*
 * Wraps the native PLCrashReportProcessorInfo class, so managed code can create a processor record
 * from a type encoding plus a 64-bit CPU type and subtype, and read those three values back. The
 * constructor sets IsDirectBinding, and each later call sends its selector either to the object
 * or, for subclasses from other assemblies, through SuperHandle. Values are not cached; each
 * getter queries the native object.
 */
using System;
using System.ComponentModel;
using Foundation;
using ObjCRuntime;
using Messaging = ApiDefinition.Messaging;

namespace PLCrashReporter
{
	[Register ("PLCrashReportProcessorInfo", true)]
	public class PLCrashReportProcessorInfo : NSObject
	{
		static readonly IntPtr class_ptr = Class.GetHandle ("PLCrashReportProcessorInfo");
		const string selInitWithTypeEncodingTypeSubtype_ = "initWithTypeEncoding:type:subtype:";
		const string selSubtype = "subtype";
		const string selType = "type";
		const string selTypeEncoding = "typeEncoding";

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		[Export ("init")]
		public PLCrashReportProcessorInfo () : base (NSObjectFlag.Empty)
		{
			// This is the same assembly test as in the application record. It is false for
			// subclasses outside this assembly, which routes init to the native superclass.
			IsDirectBinding = GetType ().Assembly == typeof (PLCrashReportProcessorInfo).Assembly;
			if (IsDirectBinding) {
				InitializeHandle (Messaging.IntPtr_objc_msgSend (this.Handle, Selector.GetHandle ("init")), "init");
			} else {
				InitializeHandle (Messaging.IntPtr_objc_msgSendSuper (this.SuperHandle, Selector.GetHandle ("init")), "init");
			}
		}

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReportProcessorInfo (NSObjectFlag t) : base (t)
		{
			IsDirectBinding = GetType ().Assembly == typeof (PLCrashReportProcessorInfo).Assembly;
		}

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReportProcessorInfo (IntPtr handle) : base (handle)
		{
			IsDirectBinding = GetType ().Assembly == typeof (PLCrashReportProcessorInfo).Assembly;
		}

		[Export ("initWithTypeEncoding:type:subtype:")]
		public PLCrashReportProcessorInfo (PLCrashReportProcessorTypeEncoding typeEncoding, ulong type, ulong subtype) : base (NSObjectFlag.Empty)
		{
			// Unlike the string constructor of the application record, this one checks no
			// argument. Any enum value and any type or subtype, including zero, is passed straight
			// through.
			IsDirectBinding = GetType ().Assembly == typeof (PLCrashReportProcessorInfo).Assembly;
			if (IsDirectBinding) {
				// The encoding is narrowed to a 32-bit unsigned value to fit the UInt32 slot of
				// the message signature, while type and subtype are sent as 64-bit values.
				InitializeHandle (Messaging.IntPtr_objc_msgSend_UInt32_UInt64_UInt64 (this.Handle, Selector.GetHandle (selInitWithTypeEncodingTypeSubtype_), (uint)typeEncoding, type, subtype), selInitWithTypeEncodingTypeSubtype_);
			} else {
				InitializeHandle (Messaging.IntPtr_objc_msgSendSuper_UInt32_UInt64_UInt64 (SuperHandle, Selector.GetHandle (selInitWithTypeEncodingTypeSubtype_), (uint)typeEncoding, type, subtype), selInitWithTypeEncodingTypeSubtype_);
			}
		}

		public override IntPtr ClassHandle {
			get { return class_ptr; }
		}
		[Export ("subtype")]
		public virtual ulong Subtype {
			get {
				if (IsDirectBinding) {
					return Messaging.UInt64_objc_msgSend (this.Handle, Selector.GetHandle (selSubtype));
				} else {
					return Messaging.UInt64_objc_msgSendSuper (this.SuperHandle, Selector.GetHandle (selSubtype));
				}
			}
		}
		[Export ("type")]
		public virtual ulong Type {
			get {
				if (IsDirectBinding) {
					return Messaging.UInt64_objc_msgSend (this.Handle, Selector.GetHandle (selType));
				} else {
					return Messaging.UInt64_objc_msgSendSuper (this.SuperHandle, Selector.GetHandle (selType));
				}
			}
		}
		[Export ("typeEncoding")]
		public virtual PLCrashReportProcessorTypeEncoding TypeEncoding {
			get {
				if (IsDirectBinding) {
					// Converts the 32-bit result back to the enum without checking that it names a
					// defined member.
					return (PLCrashReportProcessorTypeEncoding)Messaging.UInt32_objc_msgSend (this.Handle, Selector.GetHandle (selTypeEncoding));
				} else {
					return (PLCrashReportProcessorTypeEncoding)Messaging.UInt32_objc_msgSendSuper (this.SuperHandle, Selector.GetHandle (selTypeEncoding));
				}
			}
		}
	}
}
