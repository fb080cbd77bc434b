/*
 * Stand-in for the Objective-C runtime of iOS. It loads the stand-in's C library (objc.c), makes the
 * binding's DllImport of /usr/lib/libobjc.dylib load it, and hands it the dispatcher that runs every
 * message: the receiver's native class, or for Super the class named in the struct, is searched
 * upwards for the selector. Native objects live in a table by handle, each with its retain count, so
 * a message to a released object stops with a message instead of reading freed state. Objects that a
 * method hands back (+0) start at a count of zero, owned by whoever retains them first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Loader;

namespace ObjCRuntime
{
	delegate IntPtr NativeMethod (IntPtr self, IntPtr [] args);

	class NativeClass
	{
		public readonly string Name;
		public readonly NativeClass Super;
		public readonly IntPtr Handle;
		public readonly Dictionary<string, NativeMethod> Methods = new Dictionary<string, NativeMethod> ();
		public readonly Dictionary<string, NativeMethod> ClassMethods = new Dictionary<string, NativeMethod> ();

		public NativeClass (string name, NativeClass super, IntPtr handle)
		{
			Name = name;
			Super = super;
			Handle = handle;
		}
	}

	class NativeObject
	{
		public readonly NativeClass Class;
		public readonly IntPtr Handle;
		public int RetainCount;
		public readonly Dictionary<string, IntPtr> Ivars = new Dictionary<string, IntPtr> ();
		public readonly List<IntPtr> Owned = new List<IntPtr> ();
		public string Text;
		public IntPtr [] Items;
		public byte [] Bytes;

		public NativeObject (NativeClass cls, IntPtr handle, int retainCount)
		{
			Class = cls;
			Handle = handle;
			RetainCount = retainCount;
		}

		public IntPtr Own (IntPtr handle)
		{
			Owned.Add (handle);
			return handle;
		}
	}

	static unsafe class NativeRuntime
	{
		const string LibObjC = "/usr/lib/libobjc.dylib";
		const int ArgumentRegisters = 7;

		static readonly object gate = new object ();
		static readonly Dictionary<string, NativeClass> classes = new Dictionary<string, NativeClass> ();
		static readonly Dictionary<IntPtr, NativeClass> classHandles = new Dictionary<IntPtr, NativeClass> ();
		static readonly Dictionary<IntPtr, NativeObject> objects = new Dictionary<IntPtr, NativeObject> ();
		static readonly Dictionary<string, IntPtr> selectors = new Dictionary<string, IntPtr> ();
		static long lastHandle = 0x10000;

		internal static readonly IntPtr Library;

		static NativeRuntime ()
		{
			var root = Define ("NSObject");
			root.ClassMethods ["alloc"] = (self, args) => New (classHandles [self], 1).Handle;
			root.Methods ["init"] = (self, args) => self;
			foreach (var name in new [] { "NSString", "NSArray", "NSData", "NSError" })
				Define (name);
			NativeCrashReporter.Define ();

			Library = NativeLibrary.Load (Path.Combine (Path.GetDirectoryName (typeof (NativeRuntime).Assembly.Location), "libobjcstandin.so"));
			var start = (delegate* unmanaged<delegate* unmanaged<IntPtr, int, IntPtr, IntPtr*, IntPtr>, delegate* unmanaged<IntPtr, IntPtr>, void>) NativeLibrary.GetExport (Library, "objc_standin_start");
			start (&Dispatch, &NewConstantString);
			AssemblyLoadContext.Default.ResolvingUnmanagedDll += (assembly, name) => name == LibObjC ? Library : IntPtr.Zero;
		}

		internal static NativeClass Define (string name)
		{
			var cls = new NativeClass (name, classes.GetValueOrDefault ("NSObject"), NextHandle ());
			classes.Add (name, cls);
			classHandles.Add (cls.Handle, cls);
			return cls;
		}

		internal static IntPtr ClassHandle (string name)
		{
			if (!classes.TryGetValue (name, out var cls))
				throw new InvalidOperationException ($"No native class is named {name}.");
			return cls.Handle;
		}

		internal static IntPtr Selector (string name)
		{
			lock (gate) {
				if (!selectors.TryGetValue (name, out var selector))
					selectors.Add (name, selector = Marshal.StringToCoTaskMemUTF8 (name));
				return selector;
			}
		}

		[UnmanagedCallersOnly]
		static IntPtr Dispatch (IntPtr receiver, int super, IntPtr selector, IntPtr* registers)
		{
			NativeClass start = null;
			if (super != 0) {
				var cls = Marshal.ReadIntPtr (receiver, IntPtr.Size);
				if (!classHandles.TryGetValue (cls, out start))
					throw new InvalidOperationException ($"0x{cls:x} is no native class.");
				receiver = Marshal.ReadIntPtr (receiver);
			}
			return Send (receiver, start, Marshal.PtrToStringUTF8 (selector), new ReadOnlySpan<IntPtr> (registers, ArgumentRegisters).ToArray ());
		}

		[UnmanagedCallersOnly]
		static IntPtr NewConstantString (IntPtr utf8)
		{
			return NewString (Marshal.PtrToStringUTF8 (utf8), 1);
		}

		internal static IntPtr Send (IntPtr receiver, string selector, params IntPtr [] args)
		{
			return Send (receiver, null, selector, args);
		}

		static IntPtr Send (IntPtr receiver, NativeClass start, string selector, IntPtr [] args)
		{
			if (receiver == IntPtr.Zero)
				return IntPtr.Zero;
			bool isClass = classHandles.TryGetValue (receiver, out var cls);
			if (!isClass)
				cls = Object (receiver).Class;
			for (var c = start ?? cls; c != null; c = c.Super) {
				if ((isClass ? c.ClassMethods : c.Methods).TryGetValue (selector, out var method))
					return method (receiver, args);
			}
			// Here an unknown selector throws an InvalidOperationException, whereas the
			// Objective-C runtime raises an NSInvalidArgumentException.
			throw new InvalidOperationException ($"{(isClass ? '+' : '-')}[{cls.Name} {selector}]: unrecognized selector.");
		}

		internal static NativeObject Object (IntPtr handle)
		{
			lock (gate) {
				if (objects.TryGetValue (handle, out var obj))
					return obj;
			}
			throw new InvalidOperationException ($"0x{handle:x} is no live native object.");
		}

		/// <summary>
		/// The stub has no autorelease pool. An object made at a count of zero stays in the table
		/// until some holder retains and then releases it, whereas the Objective-C runtime frees an
		/// autoreleased object when its pool drains.
		/// </summary>
		internal static NativeObject New (NativeClass cls, int retainCount)
		{
			lock (gate) {
				var obj = new NativeObject (cls, NextHandle (), retainCount);
				objects.Add (obj.Handle, obj);
				return obj;
			}
		}

		internal static NativeObject New (string className, int retainCount)
		{
			return New (classes [className], retainCount);
		}

		internal static IntPtr NewString (string text, int retainCount)
		{
			var str = New ("NSString", retainCount);
			str.Text = text;
			return str.Handle;
		}

		internal static IntPtr NewArray (IntPtr [] items, int retainCount)
		{
			var array = New ("NSArray", retainCount);
			array.Items = (IntPtr []) items.Clone ();
			foreach (var item in items)
				array.Own (Retain (item));
			return array.Handle;
		}

		internal static IntPtr Retain (IntPtr handle)
		{
			if (handle != IntPtr.Zero) {
				lock (gate)
					Object (handle).RetainCount++;
			}
			return handle;
		}

		internal static void Release (IntPtr handle)
		{
			if (handle == IntPtr.Zero)
				return;
			NativeObject obj;
			lock (gate) {
				obj = Object (handle);
				if (--obj.RetainCount > 0)
					return;
				objects.Remove (handle);
			}
			foreach (var owned in obj.Owned)
				Release (owned);
		}

		static IntPtr NextHandle ()
		{
			lock (gate)
				return (IntPtr) (lastHandle += 16);
		}
	}
}
