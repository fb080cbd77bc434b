/*
 * Stand-in for the Foundation namespace of the iOS platform assembly, with only the members that the
 * binding and its callers use. NSObject wraps a handle of the stand-in's native side (NativeRuntime):
 * it allocates, retains and releases there, and keeps the live managed object of each handle.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ObjCRuntime;

namespace Foundation
{
	public sealed class NSObjectFlag
	{
		public static readonly NSObjectFlag Empty;

		NSObjectFlag ()
		{
		}
	}

	public class NSObject : IDisposable
	{
		static readonly IntPtr class_ptr = Class.GetHandle ("NSObject");
		static readonly Dictionary<IntPtr, WeakReference<NSObject>> live = new Dictionary<IntPtr, WeakReference<NSObject>> ();

		IntPtr super;

		protected NSObject (NSObjectFlag x)
		{
			Handle = NativeRuntime.Send (ClassHandle, "alloc");
		}

		public NSObject (IntPtr handle) : this (handle, false)
		{
		}

		internal NSObject (IntPtr handle, bool owns)
		{
			if (!owns)
				NativeRuntime.Retain (handle);
			InitializeHandle (handle, null);
		}

		public IntPtr Handle { get; private set; }

		protected bool IsDirectBinding { get; set; }

		public virtual IntPtr ClassHandle {
			get { return class_ptr; }
		}

		protected IntPtr SuperHandle {
			get {
				if (super == IntPtr.Zero)
					super = Marshal.AllocHGlobal (2 * IntPtr.Size);
				Marshal.WriteIntPtr (super, Handle);
				Marshal.WriteIntPtr (super, IntPtr.Size, ClassHandle);
				return super;
			}
		}

		protected static bool IsNewRefcountEnabled ()
		{
			return true;
		}

		protected void InitializeHandle (IntPtr handle, string initSelector)
		{
			if (handle == IntPtr.Zero)
				throw new InvalidOperationException ($"Could not initialize an instance of the type '{GetType ().FullName}': the native '{initSelector}' method returned nil.");
			Handle = handle;
			lock (live)
				live [handle] = new WeakReference<NSObject> (this);
		}

		internal static NSObject Lookup (IntPtr handle)
		{
			lock (live)
				return live.TryGetValue (handle, out var weak) && weak.TryGetTarget (out var obj) ? obj : null;
		}

		/// <summary>
		/// The stub's NSObject has no finalizer, so a wrapper that is never disposed keeps its
		/// native object retained, whereas Xamarin's NSObject also releases its handle when it is
		/// finalized.
		/// </summary>
		public void Dispose ()
		{
			Dispose (true);
		}

		protected virtual void Dispose (bool disposing)
		{
			if (Handle == IntPtr.Zero)
				return;
			lock (live)
				live.Remove (Handle);
			NativeRuntime.Release (Handle);
			Marshal.FreeHGlobal (super);
			super = IntPtr.Zero;
			Handle = IntPtr.Zero;
		}
	}

	public class NSString : NSObject
	{
		public NSString (string str) : base (CreateNative (str), true)
		{
		}

		public NSString (IntPtr handle) : base (handle)
		{
		}

		public static IntPtr CreateNative (string str)
		{
			return str == null ? IntPtr.Zero : NativeRuntime.NewString (str, 1);
		}

		public static void ReleaseNative (IntPtr handle)
		{
			NativeRuntime.Release (handle);
		}

		public static string FromHandle (IntPtr handle)
		{
			return handle == IntPtr.Zero ? null : NativeRuntime.Object (handle).Text;
		}

		public override string ToString ()
		{
			return FromHandle (Handle);
		}
	}

	public class NSArray : NSObject
	{
		NSArray (IntPtr handle, bool owns) : base (handle, owns)
		{
		}

		public static NSArray FromNSObjects (params NSObject [] items)
		{
			return new NSArray (NativeRuntime.NewArray (Array.ConvertAll (items, item => item.Handle), 1), true);
		}

		public static T [] ArrayFromHandle<T> (IntPtr handle) where T : NSObject
		{
			return handle == IntPtr.Zero ? null : Array.ConvertAll (NativeRuntime.Object (handle).Items, Runtime.GetNSObject<T>);
		}
	}

	public class NSData : NSObject
	{
		public NSData (IntPtr handle) : base (handle)
		{
		}

		public byte [] ToArray ()
		{
			return (byte []) NativeRuntime.Object (Handle).Bytes.Clone ();
		}
	}

	public class NSError : NSObject
	{
		public NSError (IntPtr handle) : base (handle)
		{
		}
	}

	public enum NSStringEncoding : ulong
	{
		/// <summary>
		/// Only UTF-8 is defined in this stub; Foundation's NSStringEncoding has many more members.
		/// </summary>
		UTF8 = 4,
	}

	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name, bool isWrapper)
		{
			Name = name;
			IsWrapper = isWrapper;
		}

		public string Name { get; }
		public bool IsWrapper { get; }
	}

	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute (string selector)
		{
			Selector = selector;
		}

		public string Selector { get; }
	}

	public sealed class FieldAttribute : Attribute
	{
		public FieldAttribute (string symbolName, string libraryName)
		{
			SymbolName = symbolName;
			LibraryName = libraryName;
		}

		public string SymbolName { get; }
		public string LibraryName { get; }
	}
}
