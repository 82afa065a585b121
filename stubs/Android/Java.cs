// Stand-in for Mono.Android: the Java.* types that the project uses.
namespace Java.Lang
{
	/// <summary>
	/// ToString without text gives the .NET type name, not Java's toString.
	/// </summary>
	public class Object
	{
		string text;

		public static implicit operator Object(string value)
		{
			return value == null ? null : new Object { text = value };
		}

		public static explicit operator string(Object value)
		{
			return value == null ? null : value.ToString();
		}

		public override string ToString()
		{
			return text ?? GetType().FullName;
		}
	}
}

namespace Java.Util
{
	public class Locale : Java.Lang.Object
	{
		public Locale(string country)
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
