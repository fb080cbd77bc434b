/*
 * Wraps four native crash-report classes as managed NSObject subclasses, so .NET code can build
 * them and read their properties through Objective-C message sends. Each class looks up its native
 * class handle once per type. At construction it decides between direct objc_msgSend calls and
 * objc_msgSendSuper calls on SuperHandle, and every getter forwards its selector along that same
 * path. Constructors turn managed strings and arrays into temporary native objects, pass their
 * handles to the native initializer, then release them. Getters that return objects or arrays may
 * keep the result in a private field, which Dispose clears once the native handle is gone.
 */
using System;
using System.ComponentModel;
using Foundation;
using ObjCRuntime;

namespace PLCrashReporter
{
	// @interface PLCrashReportThreadInfo : NSObject
	[Register ("PLCrashReportThreadInfo", true)]
	public class PLCrashReportThreadInfo : NSObject
	{
		/// <summary>
		/// Resolved by class name when the type is initialized and returned by ClassHandle, so
		/// every instance shares one lookup.
		/// </summary>
		static readonly IntPtr class_ptr = Class.GetHandle ("PLCrashReportThreadInfo");

		/// <summary>
		/// Holds the last array returned by Registers, but only while IsNewRefcountEnabled is
		/// false. This keeps the managed wrappers referenced for as long as this instance lives.
		/// </summary>
		object registersRef;
		object stackFramesRef;

		[Export ("init")]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReportThreadInfo () : base (NSObjectFlag.Empty)
		{
			// True only when the concrete runtime type is declared in the binding assembly. A
			// subclass from another assembly gets false, and all of its calls then go through
			// objc_msgSendSuper on SuperHandle.
			IsDirectBinding = GetType ().Assembly == ApiDefinition.Messaging.this_assembly;
			// Sends init and hands the returned pointer to InitializeHandle, which becomes this
			// wrapper's Handle.
			if (IsDirectBinding)
				InitializeHandle (ApiDefinition.Messaging.IntPtr_objc_msgSend (Handle, Selector.GetHandle ("init")), "init");
			else
				InitializeHandle (ApiDefinition.Messaging.IntPtr_objc_msgSendSuper (SuperHandle, Selector.GetHandle ("init")), "init");
		}

		/// <summary>
		/// Records the binding mode only; no native initializer is sent from this constructor.
		/// </summary>
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReportThreadInfo (NSObjectFlag t) : base (t)
		{
			IsDirectBinding = GetType ().Assembly == ApiDefinition.Messaging.this_assembly;
		}

		/// <summary>
		/// Wraps an existing native pointer as-is and sends no init message.
		/// </summary>
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReportThreadInfo (IntPtr handle) : base (handle)
		{
			IsDirectBinding = GetType ().Assembly == ApiDefinition.Messaging.this_assembly;
		}

		// -(id _Nonnull)initWithThreadNumber:(int32_t)threadNumber stackFrames:(NSArray * _Nonnull)stackFrames crashed:(BOOL)crashed registers:(NSArray * _Nonnull)registers;
		[Export ("initWithThreadNumber:stackFrames:crashed:registers:")]
		public PLCrashReportThreadInfo (int threadNumber, NSObject[] stackFrames, bool crashed, NSObject[] registers) : base (NSObjectFlag.Empty)
		{
			// Both arrays are checked before any native array is allocated, so a null argument
			// throws ArgumentNullException and leaves nothing to release.
			if (stackFrames == null)
				throw new ArgumentNullException ("stackFrames");
			if (registers == null)
				throw new ArgumentNullException ("registers");
			// Builds temporary NSArray objects whose handles are the values actually passed to the
			// native initializer.
			var nsStackFrames = NSArray.FromNSObjects (stackFrames);
			var nsRegisters = NSArray.FromNSObjects (registers);

			IsDirectBinding = GetType ().Assembly == ApiDefinition.Messaging.this_assembly;
			// The selector text must match the Export attribute exactly; the same string is also
			// passed to InitializeHandle.
			var selector = Selector.GetHandle ("initWithThreadNumber:stackFrames:crashed:registers:");
			// threadNumber and crashed go by value, while the two arrays go as native handles from
			// the temporaries above.
			if (IsDirectBinding)
				InitializeHandle (ApiDefinition.Messaging.IntPtr_objc_msgSend_int_IntPtr_bool_IntPtr (Handle, selector, threadNumber, nsStackFrames.Handle, crashed, nsRegisters.Handle), "initWithThreadNumber:stackFrames:crashed:registers:");
			else
				InitializeHandle (ApiDefinition.Messaging.IntPtr_objc_msgSendSuper_int_IntPtr_bool_IntPtr (SuperHandle, selector, threadNumber, nsStackFrames.Handle, crashed, nsRegisters.Handle), "initWithThreadNumber:stackFrames:crashed:registers:");

			// The temporaries are disposed only after InitializeHandle returns, because their
			// handles must stay valid while the native initializer runs.
			nsStackFrames.Dispose ();
			nsRegisters.Dispose ();
		}

		public override IntPtr ClassHandle {
			get { return class_ptr; }
		}
	
		/// <summary>
		/// Sends the selector on every read and converts the native BOOL; nothing is cached on the
		/// managed side.
		/// </summary>
		public virtual bool Crashed {
			[Export ("crashed")]
			get {
				if (IsDirectBinding)
					return ApiDefinition.Messaging.bool_objc_msgSend (Handle, Selector.GetHandle ("crashed"));
				return ApiDefinition.Messaging.bool_objc_msgSendSuper (SuperHandle, Selector.GetHandle ("crashed"));
			}
		}
		
		public virtual NSObject[] Registers {
			[Export ("registers")]
			get {
				// ArrayFromHandle builds a new managed array on each call, so two reads give two
				// different array instances.
				NSObject[] result;
				if (IsDirectBinding)
					result = NSArray.ArrayFromHandle<NSObject> (ApiDefinition.Messaging.IntPtr_objc_msgSend (Handle, Selector.GetHandle ("registers")));
				else
					result = NSArray.ArrayFromHandle<NSObject> (ApiDefinition.Messaging.IntPtr_objc_msgSendSuper (SuperHandle, Selector.GetHandle ("registers")));
				// Under the older refcount mode, the latest result replaces any earlier one stored
				// in registersRef.
				if (!IsNewRefcountEnabled ())
					registersRef = result;
				return result;
			}
		}

		/// <summary>
		/// Works the same way as Registers, but keeps its result in stackFramesRef.
		/// </summary>
		public virtual NSObject[] StackFrames {
			[Export ("stackFrames")]
			get {
				NSObject[] result;
				if (IsDirectBinding)
					result = NSArray.ArrayFromHandle<NSObject> (ApiDefinition.Messaging.IntPtr_objc_msgSend (Handle, Selector.GetHandle ("stackFrames")));
				else
					result = NSArray.ArrayFromHandle<NSObject> (ApiDefinition.Messaging.IntPtr_objc_msgSendSuper (SuperHandle, Selector.GetHandle ("stackFrames")));
				if (!IsNewRefcountEnabled ())
					stackFramesRef = result;
				return result;
			}
		}

		/// <summary>
		/// Read through int_objc_msgSend each time, matching the int32_t value given to the
		/// initializer.
		/// </summary>
		public virtual int ThreadNumber {
			[Export ("threadNumber")]
			get {
				if (IsDirectBinding)
					return ApiDefinition.Messaging.int_objc_msgSend (Handle, Selector.GetHandle ("threadNumber"));
				return ApiDefinition.Messaging.int_objc_msgSendSuper (SuperHandle, Selector.GetHandle ("threadNumber"));
			}
		}

		/// <summary>
		/// Runs base.Dispose first, so the Handle check below sees the state after release.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			base.Dispose (disposing);
			// The cached arrays are dropped only if the native handle was actually cleared; if it
			// is still set, they stay referenced.
			if (Handle == IntPtr.Zero) {
				registersRef = null;
				stackFramesRef = null;
			}
		}
	}
	
	// @interface PLCrashReportExceptionInfo : NSObject
	[Register ("PLCrashReportExceptionInfo", true)]
	public class PLCrashReportExceptionInfo : NSObject
	{
		/// <summary>
		/// Native class handle for this type, looked up once and returned by ClassHandle.
		/// </summary>
		static readonly IntPtr class_ptr = Class.GetHandle ("PLCrashReportExceptionInfo");

		/// <summary>
		/// Keeps the last StackFrames array alive under the older refcount mode; Dispose clears it.
		/// </summary>
		object stackFramesRef;

		/// <summary>
		/// Plain init without any arguments; the name, reason and frames are whatever the native
		/// side sets.
		/// </summary>
		[Export ("init")]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReportExceptionInfo () : base (NSObjectFlag.Empty)
		{
			IsDirectBinding = GetType ().Assembly == ApiDefinition.Messaging.this_assembly;
			if (IsDirectBinding)
				InitializeHandle (ApiDefinition.Messaging.IntPtr_objc_msgSend (Handle, Selector.GetHandle ("init")), "init");
			else
				InitializeHandle (ApiDefinition.Messaging.IntPtr_objc_msgSendSuper (SuperHandle, Selector.GetHandle ("init")), "init");
		}

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReportExceptionInfo (NSObjectFlag t) : base (t)
		{
			IsDirectBinding = GetType ().Assembly == ApiDefinition.Messaging.this_assembly;
		}

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReportExceptionInfo (IntPtr handle) : base (handle)
		{
			IsDirectBinding = GetType ().Assembly == ApiDefinition.Messaging.this_assembly;
		}

		// -(id _Nonnull)initWithExceptionName:(NSString * _Nonnull)name reason:(NSString * _Nonnull)reason;
		[Export ("initWithExceptionName:reason:")]
		public PLCrashReportExceptionInfo (string name, string reason) : base (NSObjectFlag.Empty)
		{
			// Both strings are checked before CreateNative, so a null string throws before any
			// native string is created.
			if (name == null)
				throw new ArgumentNullException ("name");
			if (reason == null)
				throw new ArgumentNullException ("reason");

			// CreateNative returns native string pointers, and each one is balanced by a
			// ReleaseNative call after the init.
			var nsName = NSString.CreateNative (name);
			var nsReason = NSString.CreateNative (reason);

			IsDirectBinding = GetType ().Assembly == ApiDefinition.Messaging.this_assembly;
			var selector = Selector.GetHandle ("initWithExceptionName:reason:");
			if (IsDirectBinding)
				InitializeHandle (ApiDefinition.Messaging.IntPtr_objc_msgSend_IntPtr_IntPtr (Handle, selector, nsName, nsReason), "initWithExceptionName:reason:");
			else
				InitializeHandle (ApiDefinition.Messaging.IntPtr_objc_msgSendSuper_IntPtr_IntPtr (SuperHandle, selector, nsName, nsReason), "initWithExceptionName:reason:");

			// Released only after the initializer has received both pointers.
			NSString.ReleaseNative (nsName);
			NSString.ReleaseNative (nsReason);
		}

		// -(id _Nonnull)initWithExceptionName:(NSString * _Nonnull)name reason:(NSString * _Nonnull)reason stackFrames:(NSArray * _Nonnull)stackFrames;
		[Export ("initWithExceptionName:reason:stackFrames:")]
		public PLCrashReportExceptionInfo (string name, string reason, NSObject[] stackFrames) : base (NSObjectFlag.Empty)
		{
			// All three arguments are checked before any native string or array is created.
			if (name == null)
				throw new ArgumentNullException ("name");
			if (reason == null)
				throw new ArgumentNullException ("reason");
			if (stackFrames == null)
				throw new ArgumentNullException ("stackFrames");
			
			var nsName = NSString.CreateNative (name);
			var nsReason = NSString.CreateNative (reason);
			// Converted after the strings, so every temporary exists before the selector is sent.
			var nsStackFrames = NSArray.FromNSObjects (stackFrames);

			IsDirectBinding = GetType ().Assembly == ApiDefinition.Messaging.this_assembly;
			var selector = Selector.GetHandle ("initWithExceptionName:reason:stackFrames:");
			if (IsDirectBinding)
				InitializeHandle (ApiDefinition.Messaging.IntPtr_objc_msgSend_IntPtr_IntPtr_IntPtr (Handle, selector, nsName, nsReason, nsStackFrames.Handle), "initWithExceptionName:reason:stackFrames:");
			else
				InitializeHandle (ApiDefinition.Messaging.IntPtr_objc_msgSendSuper_IntPtr_IntPtr_IntPtr (SuperHandle, selector, nsName, nsReason, nsStackFrames.Handle), "initWithExceptionName:reason:stackFrames:");

			// Each temporary is freed by the counterpart of the call that made it: ReleaseNative
			// for the strings, Dispose for the array.
			NSString.ReleaseNative (nsName);
			NSString.ReleaseNative (nsReason);
			nsStackFrames.Dispose ();
		}

		public override IntPtr ClassHandle {
			get { return class_ptr; }
		}

		// @property (copy, nonatomic, readonly) NSString * _Nonnull exceptionName;
		public virtual string ExceptionName {
			[Export ("exceptionName")]
			get {
				// NSString.FromHandle turns the returned pointer into a new managed string on each
				// read; nothing is stored.
				if (IsDirectBinding)
					return NSString.FromHandle (ApiDefinition.Messaging.IntPtr_objc_msgSend (Handle, Selector.GetHandle ("exceptionName")));
				return NSString.FromHandle (ApiDefinition.Messaging.IntPtr_objc_msgSendSuper (SuperHandle, Selector.GetHandle ("exceptionName")));
			}
		}

		// @property (copy, nonatomic, readonly) NSString * _Nonnull exceptionReason;
		public virtual string ExceptionReason {
			[Export ("exceptionReason")]
			get {
				// Same path as ExceptionName, for the reason text.
				if (IsDirectBinding)
					return NSString.FromHandle (ApiDefinition.Messaging.IntPtr_objc_msgSend (Handle, Selector.GetHandle ("exceptionReason")));
				return NSString.FromHandle (ApiDefinition.Messaging.IntPtr_objc_msgSendSuper (SuperHandle, Selector.GetHandle ("exceptionReason")));
			}
		}

		// @property (copy, nonatomic, readonly) NSArray * _Nonnull stackFrames;
		public virtual NSObject[] StackFrames {
			[Export ("stackFrames")]
			get {
				NSObject[] result;
				// Rebuilt from the native array on every call, as in the thread-info class.
				if (IsDirectBinding)
					result = NSArray.ArrayFromHandle<NSObject> (ApiDefinition.Messaging.IntPtr_objc_msgSend (Handle, Selector.GetHandle ("stackFrames")));
				else
					result = NSArray.ArrayFromHandle<NSObject> (ApiDefinition.Messaging.IntPtr_objc_msgSendSuper (SuperHandle, Selector.GetHandle ("stackFrames")));
				// The result is stored only when IsNewRefcountEnabled returns false.
				if (!IsNewRefcountEnabled ())
					stackFramesRef = result;
				return result;
			}
		}

		protected override void Dispose (bool disposing)
		{
			base.Dispose (disposing);
			// Clears the cached frames only when base.Dispose has released the native handle.
			if (Handle == IntPtr.Zero)
				stackFramesRef = null;
		}
	}

	/// <summary>
	/// Managed wrapper for a native machine description: model name, processor info, and physical
	/// and logical processor counts.
	/// </summary>
	[Register ("PLCrashReportMachineInfo", true)]
	public class PLCrashReportMachineInfo : NSObject
	{
		static readonly IntPtr class_ptr = Class.GetHandle ("PLCrashReportMachineInfo");

		/// <summary>
		/// Keeps the last ProcessorInfo wrapper referenced under the older refcount mode.
		/// </summary>
		object processorInfoRef;

		[Export ("init")]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReportMachineInfo () : base (NSObjectFlag.Empty)
		{
			IsDirectBinding = GetType ().Assembly == ApiDefinition.Messaging.this_assembly;
			if (IsDirectBinding)
				InitializeHandle (ApiDefinition.Messaging.IntPtr_objc_msgSend (Handle, Selector.GetHandle ("init")), "init");
			else
				InitializeHandle (ApiDefinition.Messaging.IntPtr_objc_msgSendSuper (SuperHandle, Selector.GetHandle ("init")), "init");
		}

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReportMachineInfo (NSObjectFlag t) : base (t)
		{
			IsDirectBinding = GetType ().Assembly == ApiDefinition.Messaging.this_assembly;
		}

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReportMachineInfo (IntPtr handle) : base (handle)
		{
			IsDirectBinding = GetType ().Assembly == ApiDefinition.Messaging.this_assembly;
		}

		[Export ("initWithModelName:processorInfo:processorCount:logicalProcessorCount:")]
		public PLCrashReportMachineInfo (string modelName, PLCrashReportProcessorInfo processorInfo, uint processorCount, uint logicalProcessorCount) : base (NSObjectFlag.Empty)
		{
			// Only the two reference arguments are checked; the counts are unsigned and go through
			// unchanged, zero included.
			if (modelName == null)
				throw new ArgumentNullException ("modelName");
			if (processorInfo == null)
				throw new ArgumentNullException ("processorInfo");

			// Only the model name needs a temporary native string; processorInfo already has a
			// native object and is passed by its Handle.
			var nsModelName = NSString.CreateNative (modelName);

			IsDirectBinding = GetType ().Assembly == ApiDefinition.Messaging.this_assembly;
			var selector = Selector.GetHandle ("initWithModelName:processorInfo:processorCount:logicalProcessorCount:");
			if (IsDirectBinding)
				InitializeHandle (ApiDefinition.Messaging.IntPtr_objc_msgSend_IntPtr_IntPtr_UInt32_UInt32 (Handle, selector, nsModelName, processorInfo.Handle, processorCount, logicalProcessorCount), "initWithModelName:processorInfo:processorCount:logicalProcessorCount:");
			else
				InitializeHandle (ApiDefinition.Messaging.IntPtr_objc_msgSendSuper_IntPtr_IntPtr_UInt32_UInt32 (SuperHandle, selector, nsModelName, processorInfo.Handle, processorCount, logicalProcessorCount), "initWithModelName:processorInfo:processorCount:logicalProcessorCount:");

			// Releases the one native string that this constructor created.
			NSString.ReleaseNative (nsModelName);
		}

		public override IntPtr ClassHandle {
			get { return class_ptr; }
		}

		/// <summary>
		/// Sent as its own selector and returned as uint, independent of ProcessorCount.
		/// </summary>
		public virtual uint LogicalProcessorCount {
			[Export ("logicalProcessorCount")]
			get {
				if (IsDirectBinding)
					return ApiDefinition.Messaging.UInt32_objc_msgSend (Handle, Selector.GetHandle ("logicalProcessorCount"));
				return ApiDefinition.Messaging.UInt32_objc_msgSendSuper (SuperHandle, Selector.GetHandle ("logicalProcessorCount"));
			}
		}
		
		public virtual string ModelName {
			[Export ("modelName")]
			get {
				if (IsDirectBinding)
					return NSString.FromHandle (ApiDefinition.Messaging.IntPtr_objc_msgSend (Handle, Selector.GetHandle ("modelName")));
				return NSString.FromHandle (ApiDefinition.Messaging.IntPtr_objc_msgSendSuper (SuperHandle, Selector.GetHandle ("modelName")));
			}
		}
		
		public virtual uint ProcessorCount {
			[Export ("processorCount")]
			get {
				if (IsDirectBinding)
					return ApiDefinition.Messaging.UInt32_objc_msgSend (Handle, Selector.GetHandle ("processorCount"));
				return ApiDefinition.Messaging.UInt32_objc_msgSendSuper (SuperHandle, Selector.GetHandle ("processorCount"));
			}
		}
		
		public virtual PLCrashReportProcessorInfo ProcessorInfo {
			[Export ("processorInfo")]
			get {
				PLCrashReportProcessorInfo result;
				// Runtime.GetNSObject maps the returned pointer to a PLCrashReportProcessorInfo
				// wrapper.
				if (IsDirectBinding)
					result = Runtime.GetNSObject<PLCrashReportProcessorInfo> (ApiDefinition.Messaging.IntPtr_objc_msgSend (Handle, Selector.GetHandle ("processorInfo")));
				else
					result = Runtime.GetNSObject<PLCrashReportProcessorInfo> (ApiDefinition.Messaging.IntPtr_objc_msgSendSuper (SuperHandle, Selector.GetHandle ("processorInfo")));
				// Under the older refcount mode, the wrapper stays referenced from this instance
				// until Dispose.
				if (!IsNewRefcountEnabled ())
					processorInfoRef = result;
				return result;
			}
		}

		protected override void Dispose (bool disposing)
		{
			base.Dispose (disposing);
			// processorInfoRef is released only once the native handle has been cleared.
			if (Handle == IntPtr.Zero)
				processorInfoRef = null;
		}
	}
	
	// @interface PLCrashReportMachExceptionInfo : NSObject
	[Register ("PLCrashReportMachExceptionInfo", true)]
	public class PLCrashReportMachExceptionInfo : NSObject
	{
		/// <summary>
		/// Class handle for the Mach exception type, shared by all instances through ClassHandle.
		/// </summary>
		static readonly IntPtr class_ptr = Class.GetHandle ("PLCrashReportMachExceptionInfo");

		/// <summary>
		/// Keeps the last Codes array alive under the older refcount mode; Dispose clears it.
		/// </summary>
		object codesRef;

		[Export ("init")]
		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReportMachExceptionInfo () : base (NSObjectFlag.Empty)
		{
			IsDirectBinding = GetType ().Assembly == ApiDefinition.Messaging.this_assembly;
			if (IsDirectBinding)
				InitializeHandle (ApiDefinition.Messaging.IntPtr_objc_msgSend (Handle, Selector.GetHandle ("init")), "init");
			else
				InitializeHandle (ApiDefinition.Messaging.IntPtr_objc_msgSendSuper (SuperHandle, Selector.GetHandle ("init")), "init");
		}

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReportMachExceptionInfo (NSObjectFlag t) : base (t)
		{
			IsDirectBinding = GetType ().Assembly == ApiDefinition.Messaging.this_assembly;
		}

		[EditorBrowsable (EditorBrowsableState.Advanced)]
		public PLCrashReportMachExceptionInfo (IntPtr handle) : base (handle)
		{
			IsDirectBinding = GetType ().Assembly == ApiDefinition.Messaging.this_assembly;
		}

		// -(id _Nonnull)initWithType:(uint64_t)type codes:(NSArray * _Nonnull)codes;
		[Export ("initWithType:codes:")]
		public PLCrashReportMachExceptionInfo (ulong type, NSObject[] codes) : base (NSObjectFlag.Empty)
		{
			// codes is checked first; type is a value type, so it needs no check.
			if (codes == null)
				throw new ArgumentNullException ("codes");
			// Temporary native array holding the wrapped code objects.
			var nsCodes = NSArray.FromNSObjects (codes);

			IsDirectBinding = GetType ().Assembly == ApiDefinition.Messaging.this_assembly;
			var selector = Selector.GetHandle ("initWithType:codes:");
			// type goes through as a 64-bit unsigned value, matching the uint64_t parameter in the
			// native declaration.
			if (IsDirectBinding)
				InitializeHandle (ApiDefinition.Messaging.IntPtr_objc_msgSend_UInt64_IntPtr (Handle, selector, type, nsCodes.Handle), "initWithType:codes:");
			else
				InitializeHandle (ApiDefinition.Messaging.IntPtr_objc_msgSendSuper_UInt64_IntPtr (SuperHandle, selector, type, nsCodes.Handle), "initWithType:codes:");

			// Disposed after InitializeHandle, once the native initializer has been given the
			// array handle.
			nsCodes.Dispose ();
		}

		public override IntPtr ClassHandle {
			get { return class_ptr; }
		}

		// @property (copy, nonatomic, readonly) NSArray * _Nonnull codes;
		public virtual NSObject[] Codes {
			[Export ("codes")]
			get {
				NSObject[] result;
				// A new managed array is built from the native codes array on each read.
				if (IsDirectBinding)
					result = NSArray.ArrayFromHandle<NSObject> (ApiDefinition.Messaging.IntPtr_objc_msgSend (Handle, Selector.GetHandle ("codes")));
				else
					result = NSArray.ArrayFromHandle<NSObject> (ApiDefinition.Messaging.IntPtr_objc_msgSendSuper (SuperHandle, Selector.GetHandle ("codes")));
				// Replaces any earlier stored array while the older refcount mode is active.
				if (!IsNewRefcountEnabled ())
					codesRef = result;
				return result;
			}
		}
		
		// @property (nonatomic, readonly) uint64_t type;
		public virtual ulong Type {
			[Export ("type")]
			get {
				// Read fresh through UInt64_objc_msgSend on each access.
				if (IsDirectBinding)
					return ApiDefinition.Messaging.UInt64_objc_msgSend (Handle, Selector.GetHandle ("type"));
				return ApiDefinition.Messaging.UInt64_objc_msgSendSuper (SuperHandle, Selector.GetHandle ("type"));
			}
		}

		protected override void Dispose (bool disposing)
		{
			base.Dispose (disposing);
			// codesRef is released only after base.Dispose has cleared the native handle.
			if (Handle == IntPtr.Zero)
				codesRef = null;
		}
	}
}
