/*
 * Binds the native PLCrashReporterConfig Objective-C class to managed code by sending Objective-C
 * messages through typed P/Invoke entry points to objc_msgSend and objc_msgSendSuper. Messaging
 * declares one extern per needed mix of return and argument types, because the native send
 * functions take whatever arguments the target method expects and the managed signature must match
 * them exactly. Each PLCrashReporterConfig member looks up a selector. It then sends directly to
 * Handle when the object's runtime type comes from this assembly, or through SuperHandle
 * otherwise. Raw results are turned back into managed values by InitializeHandle,
 * Runtime.GetNSObject or an enum cast.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Foundation;
using ObjCRuntime;
using ApiDefinition;

namespace ApiDefinition 
{
	/// <summary>
	/// Each method name gives the return type, then the send function, then the argument types in
	/// order, after the receiver and selector that every call takes. Entries come in pairs with
	/// identical argument lists, one for objc_msgSend and one for objc_msgSendSuper, so a caller
	/// can switch on IsDirectBinding without changing what it passes.
	/// </summary>
	internal class Messaging
	{
		/// <summary>
		/// Objective-C runtime library that exports both send functions bound below.
		/// </summary>
		private const string LIBOBJC_DYLIB = "/usr/lib/libobjc.dylib";

		/// <summary>
		/// Plain send with no arguments and a pointer result; used here for init and for the
		/// defaultConfiguration class method.
		/// </summary>
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend (IntPtr receiver, IntPtr selector);

		/// <summary>
		/// For the super variant the first argument is a pointer to an objc_super record, which is
		/// what SuperHandle supplies, not the object pointer itself.
		/// </summary>
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend_IntPtr (IntPtr receiver, IntPtr selector, IntPtr arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper_IntPtr (IntPtr receiver, IntPtr selector, IntPtr arg1);

		/// <summary>
		/// Integer result read back as uint; the two enum getters in PLCrashReporterConfig convert
		/// this value to their enum types.
		/// </summary>
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static uint UInt32_objc_msgSend (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static uint UInt32_objc_msgSendSuper (IntPtr receiver, IntPtr selector);

		/// <summary>
		/// Two uint arguments; used by the initializer that takes the signal handler type and
		/// symbolication strategy.
		/// </summary>
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend_UInt32_UInt32 (IntPtr receiver, IntPtr selector, uint arg1, uint arg2);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper_UInt32_UInt32 (IntPtr receiver, IntPtr selector, uint arg1, uint arg2);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static bool bool_objc_msgSend (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static bool bool_objc_msgSendSuper (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static void void_objc_msgSend_IntPtr (IntPtr receiver, IntPtr selector, IntPtr arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static void void_objc_msgSendSuper_IntPtr (IntPtr receiver, IntPtr selector, IntPtr arg1);

		/// <summary>
		/// The ref argument passes the address of the caller's variable, so the native method can
		/// write a pointer back into it.
		/// </summary>
		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend_ref_IntPtr (IntPtr receiver, IntPtr selector, ref IntPtr arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper_ref_IntPtr (IntPtr receiver, IntPtr selector, ref IntPtr arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend_IntPtr_ref_IntPtr (IntPtr receiver, IntPtr selector, IntPtr arg1, ref IntPtr arg2);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper_IntPtr_ref_IntPtr (IntPtr receiver, IntPtr selector, IntPtr arg1, ref IntPtr arg2);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static bool bool_objc_msgSend_ref_IntPtr (IntPtr receiver, IntPtr selector, ref IntPtr arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static bool bool_objc_msgSendSuper_ref_IntPtr (IntPtr receiver, IntPtr selector, ref IntPtr arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend_IntPtr_IntPtr (IntPtr receiver, IntPtr selector, IntPtr arg1, IntPtr arg2);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper_IntPtr_IntPtr (IntPtr receiver, IntPtr selector, IntPtr arg1, IntPtr arg2);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static ulong UInt64_objc_msgSend (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static ulong UInt64_objc_msgSendSuper (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend_UInt32_UInt64_UInt64 (IntPtr receiver, IntPtr selector, uint arg1, ulong arg2, ulong arg3);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper_UInt32_UInt64_UInt64 (IntPtr receiver, IntPtr selector, uint arg1, ulong arg2, ulong arg3);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend_IntPtr_UInt64_UInt64_IntPtr_IntPtr (IntPtr receiver, IntPtr selector, IntPtr arg1, ulong arg2, ulong arg3, IntPtr arg4, IntPtr arg5);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper_IntPtr_UInt64_UInt64_IntPtr_IntPtr (IntPtr receiver, IntPtr selector, IntPtr arg1, ulong arg2, ulong arg3, IntPtr arg4, IntPtr arg5);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend_IntPtr_UInt64_UInt64 (IntPtr receiver, IntPtr selector, IntPtr arg1, ulong arg2, ulong arg3);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper_IntPtr_UInt64_UInt64 (IntPtr receiver, IntPtr selector, IntPtr arg1, ulong arg2, ulong arg3);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend_UInt64_IntPtr (IntPtr receiver, IntPtr selector, ulong arg1, IntPtr arg2);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper_UInt64_IntPtr (IntPtr receiver, IntPtr selector, ulong arg1, IntPtr arg2);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend_IntPtr_UInt64 (IntPtr receiver, IntPtr selector, IntPtr arg1, ulong arg2);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper_IntPtr_UInt64 (IntPtr receiver, IntPtr selector, IntPtr arg1, ulong arg2);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static int int_objc_msgSend (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static int int_objc_msgSendSuper (IntPtr receiver, IntPtr selector);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend_int_IntPtr_bool_IntPtr (IntPtr receiver, IntPtr selector, int arg1, IntPtr arg2, bool arg3, IntPtr arg4);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper_int_IntPtr_bool_IntPtr (IntPtr receiver, IntPtr selector, int arg1, IntPtr arg2, bool arg3, IntPtr arg4);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend_IntPtr_IntPtr_IntPtr (IntPtr receiver, IntPtr selector, IntPtr arg1, IntPtr arg2, IntPtr arg3);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper_IntPtr_IntPtr_IntPtr (IntPtr receiver, IntPtr selector, IntPtr arg1, IntPtr arg2, IntPtr arg3);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend_IntPtr_IntPtr_UInt32_UInt32 (IntPtr receiver, IntPtr selector, IntPtr arg1, IntPtr arg2, uint arg3, uint arg4);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper_IntPtr_IntPtr_UInt32_UInt32 (IntPtr receiver, IntPtr selector, IntPtr arg1, IntPtr arg2, uint arg3, uint arg4);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend_IntPtr_UInt32_IntPtr_IntPtr_IntPtr_UInt32_bool (IntPtr receiver, IntPtr selector, IntPtr arg1, uint arg2, IntPtr arg3, IntPtr arg4, IntPtr arg5, uint arg6, bool arg7);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper_IntPtr_UInt32_IntPtr_IntPtr_IntPtr_UInt32_bool (IntPtr receiver, IntPtr selector, IntPtr arg1, uint arg2, IntPtr arg3, IntPtr arg4, IntPtr arg5, uint arg6, bool arg7);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend_IntPtr_IntPtr_UInt64 (IntPtr receiver, IntPtr selector, IntPtr arg1, IntPtr arg2, ulong arg3);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper_IntPtr_IntPtr_UInt64 (IntPtr receiver, IntPtr selector, IntPtr arg1, IntPtr arg2, ulong arg3);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend_UInt32_IntPtr_UInt32_IntPtr (IntPtr receiver, IntPtr selector, uint arg1, IntPtr arg2, uint arg3, IntPtr arg4);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper_UInt32_IntPtr_UInt32_IntPtr (IntPtr receiver, IntPtr selector, uint arg1, IntPtr arg2, uint arg3, IntPtr arg4);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend_UInt32_IntPtr_IntPtr_UInt32_IntPtr (IntPtr receiver, IntPtr selector, uint arg1, IntPtr arg2, IntPtr arg3, uint arg4, IntPtr arg5);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper_UInt32_IntPtr_IntPtr_UInt32_IntPtr (IntPtr receiver, IntPtr selector, uint arg1, IntPtr arg2, IntPtr arg3, uint arg4, IntPtr arg5);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend_UInt64 (IntPtr receiver, IntPtr selector, ulong arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper_UInt64 (IntPtr receiver, IntPtr selector, ulong arg1);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend_IntPtr_UInt32 (IntPtr receiver, IntPtr selector, IntPtr arg1, uint arg2);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper_IntPtr_UInt32 (IntPtr receiver, IntPtr selector, IntPtr arg1, uint arg2);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSend")]
		public extern static IntPtr IntPtr_objc_msgSend_UInt32_UInt64 (IntPtr receiver, IntPtr selector, uint arg1, ulong arg2);

		[DllImport (LIBOBJC_DYLIB, EntryPoint="objc_msgSendSuper")]
		public extern static IntPtr IntPtr_objc_msgSendSuper_UInt32_UInt64 (IntPtr receiver, IntPtr selector, uint arg1, ulong arg2);
		/// <summary>
		/// Compared with GetType().Assembly in every constructor: equal means the instance's type
		/// is defined in this binding assembly, which sets IsDirectBinding to true.
		/// </summary>
		internal static System.Reflection.Assembly this_assembly = typeof (Messaging).Assembly;
	}
}

namespace PLCrashReporter
{
	// @interface PLCrashReporterConfig : NSObject
	[Register ("PLCrashReporterConfig", true)]
	public class PLCrashReporterConfig : NSObject {
		/// <summary>
		/// Selector names must match the native method names exactly, colons included; each colon
		/// stands for one argument, so the initializer selector takes the two uint values.
		/// </summary>
		const string selDefaultConfiguration = "defaultConfiguration";
		const string selInitWithSignalHandlerTypeSymbolicationStrategy_ = "initWithSignalHandlerType:symbolicationStrategy:";
		const string selSignalHandlerType = "signalHandlerType";
		const string selSymbolicationStrategy = "symbolicationStrategy";

		/// <summary>
		/// Holds the most recent DefaultConfiguration wrapper in a static field when new
		/// refcounting is off, keeping that managed object reachable after the getter returns.
		/// </summary>
		static object defaultConfigurationRef;

		/// <summary>
		/// Resolved once when the type is first used and shared by all instances and by the static
		/// getter.
		/// </summary>
		static readonly IntPtr class_ptr = Class.GetHandle ("PLCrashReporterConfig");

		/// <summary>
		/// Reports the native class, which the base NSObject code uses when it needs the class of
		/// this binding.
		/// </summary>
		public override IntPtr ClassHandle {
			get { return class_ptr; }
		}

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		[Export ("init")]
		public PLCrashReporterConfig () : base (NSObjectFlag.Empty)
		{
			// Decided before any message is sent, because the choice between Handle and
			// SuperHandle below depends on it.
			IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
			// NSObjectFlag.Empty keeps the base constructor from running the default init, so this
			// constructor sends init itself and stores the returned pointer with InitializeHandle.
			IntPtr initSelector = Selector.GetHandle ("init");
			if (IsDirectBinding)
				InitializeHandle (Messaging.IntPtr_objc_msgSend (Handle, initSelector), "init");
			else
				InitializeHandle (Messaging.IntPtr_objc_msgSendSuper (SuperHandle, initSelector), "init");
		}

		/// <summary>
		/// Sends no message and only records IsDirectBinding; a derived constructor that calls this
		/// is left to run its own initializer.
		/// </summary>
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReporterConfig (NSObjectFlag t) : base (t)
		{
			IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
		}

		/// <summary>
		/// Wraps a native object that already exists; nothing is allocated or initialized here.
		/// </summary>
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReporterConfig (IntPtr handle) : base (handle)
		{
			IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
		}

		// -(id)initWithSignalHandlerType:(PLCrashReporterSignalHandlerType)signalHandlerType symbolicationStrategy:(PLCrashReporterSymbolicationStrategy)symbolicationStrategy;
		[Export ("initWithSignalHandlerType:symbolicationStrategy:")]
		public PLCrashReporterConfig (PLCrashReporterSignalHandlerType signalHandlerType, PLCrashReporterSymbolicationStrategy symbolicationStrategy) : base (NSObjectFlag.Empty)
		{
			// Same ordering as the parameterless constructor: IsDirectBinding first, then the
			// initializer send.
			IsDirectBinding = GetType ().Assembly == Messaging.this_assembly;
			IntPtr initSelector = Selector.GetHandle (selInitWithSignalHandlerTypeSymbolicationStrategy_);
			// The enum values are passed as uint because the matching extern takes uint arguments;
			// an enum member whose value is 1 reaches native code as 1.
			uint handlerType = (uint) signalHandlerType;
			uint strategy = (uint) symbolicationStrategy;
			// The initializer may return a pointer other than the allocated Handle, so the result
			// is captured and handed to InitializeHandle instead of being discarded.
			IntPtr created = IsDirectBinding
				? Messaging.IntPtr_objc_msgSend_UInt32_UInt32 (Handle, initSelector, handlerType, strategy)
				: Messaging.IntPtr_objc_msgSendSuper_UInt32_UInt32 (SuperHandle, initSelector, handlerType, strategy);
			// The selector name is passed along so that InitializeHandle can refer to the
			// initializer by name if the native call gives back no object.
			InitializeHandle (created, selInitWithSignalHandlerTypeSymbolicationStrategy_);
		}

		// +(PLCrashReporterConfig *)defaultConfiguration;
		public static PLCrashReporterConfig DefaultConfiguration {
			[Export ("defaultConfiguration")]
			get {
				// A class method is sent to class_ptr itself, so there is no IsDirectBinding
				// choice here. Runtime.GetNSObject turns the returned pointer into a managed
				// PLCrashReporterConfig.
				PLCrashReporterConfig config = Runtime.GetNSObject<PLCrashReporterConfig> (Messaging.IntPtr_objc_msgSend (class_ptr, Selector.GetHandle (selDefaultConfiguration)));
				// Only when new refcounting is off is the wrapper stored, overwriting any earlier
				// one.
				if (!IsNewRefcountEnabled ())
					defaultConfigurationRef = config;
				return config;
			}
		}

		// -(PLCrashReporterSignalHandlerType)signalHandlerType;
		public virtual PLCrashReporterSignalHandlerType SignalHandlerType {
			[Export ("signalHandlerType")]
			get {
				// The selector handle is looked up on every read; nothing is cached in managed
				// state, so each read asks the native object.
				IntPtr selector = Selector.GetHandle (selSignalHandlerType);
				// Uses the uint-returning send, matching the integer width the extern declares for
				// this getter.
				uint value = IsDirectBinding
					? Messaging.UInt32_objc_msgSend (Handle, selector)
					: Messaging.UInt32_objc_msgSendSuper (SuperHandle, selector);
				// Converts the raw integer to the managed enum without range checking, so a value
				// with no named member comes through as a bare number.
				return (PLCrashReporterSignalHandlerType) value;
			}
		}

		// -(PLCrashReporterSymbolicationStrategy)symbolicationStrategy;
		public virtual PLCrashReporterSymbolicationStrategy SymbolicationStrategy {
			[Export ("symbolicationStrategy")]
			get {
				// Same pattern as SignalHandlerType: look up the selector, then use the direct or
				// super send depending on IsDirectBinding.
				IntPtr selector = Selector.GetHandle (selSymbolicationStrategy);
				uint value = IsDirectBinding
					? Messaging.UInt32_objc_msgSend (Handle, selector)
					: Messaging.UInt32_objc_msgSendSuper (SuperHandle, selector);
				// Converted by a plain cast, like the signal handler type, so any native value is
				// accepted unchanged.
				return (PLCrashReporterSymbolicationStrategy) value;
			}
		}
	}
}
