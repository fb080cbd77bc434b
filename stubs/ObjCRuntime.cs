/*
 * Stand-in for the ObjCRuntime namespace of the iOS platform assembly, with only the members that the
 * binding calls. Classes and selectors are looked up in the stand-in's runtime (NativeRuntime).
 */
using System;
using System.Runtime.InteropServices;
using Foundation;

namespace ObjCRuntime
{
	public static class Class
	{
		public static IntPtr GetHandle (string name)
		{
			return NativeRuntime.ClassHandle (name);
		}
	}

	public static class Selector
	{
		public static IntPtr GetHandle (string name)
		{
			return NativeRuntime.Selector (name);
		}
	}

	public static class Runtime
	{
		public static T GetNSObject<T> (IntPtr ptr) where T : NSObject
		{
			if (ptr == IntPtr.Zero)
				return null;
			return NSObject.Lookup (ptr) as T ?? (T) Activator.CreateInstance (typeof (T), ptr);
		}
	}

	public static class Dlfcn
	{
		// A null path is the app's own binary, which the stand-in's C library plays.
		public static IntPtr dlopen (string path, int mode)
		{
			return path == null ? NativeRuntime.Library : NativeLibrary.Load (path);
		}

		public static NSString GetStringConstant (IntPtr handle, string symbol)
		{
			if (!NativeLibrary.TryGetExport (handle, symbol, out IntPtr indirect))
				return null;
			return Runtime.GetNSObject<NSString> (Marshal.ReadIntPtr (indirect));
		}
	}
}
