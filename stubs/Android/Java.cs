// Stand-in for Mono.Android: the Java.* types that the project uses.
using System;

namespace Java.Lang
{
	public class Object : IDisposable
	{
		string text;

		public Object()
		{
		}

		public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
		{
		}

		public static implicit operator Object(string value)
		{
			return value == null ? null : new Object { text = value };
		}

		public static explicit operator string(Object value)
		{
			return value?.ToString();
		}

		public override string ToString()
		{
			return text ?? GetType().FullName;
		}

		public void Dispose()
		{
		}
	}
}

namespace Java.Util
{
	public class Locale : Java.Lang.Object
	{
		public Locale(string language, string country)
		{
			Country = country;
		}

		public string Country { get; }
	}
}

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
	}
}

namespace Java.Nio
{
	public abstract class Buffer : Java.Lang.Object
	{
	}
}
