// Plain stand-in for the Android host: small Java/Android types (Java.Lang.Object, Java.IO.File, OS, Util, Net, Provider, Graphics, Locations, Runtime).
using System;
using System.IO;
using Android.Emulation;

namespace Java.Lang
{
	/// <summary>Base of every Java-side object; nothing to release here.</summary>
	public class Object : IDisposable
	{
		/// <summary>
		/// Dispose does nothing in this stub, unlike Xamarin.Android, where disposing a
		/// Java.Lang.Object releases its Java peer.
		/// </summary>
		public void Dispose() { }
	}
}

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }
		public string AbsolutePath { get; }
		public override string ToString() => AbsolutePath;
	}
}

namespace Android
{
	/// <summary>The platform's own resource ids (android.R).</summary>
	public static class Resource
	{
		public static class Layout { public const int SimpleSpinnerItem = 17367048; }
		public static class Animation { public const int SlideInLeft = 17432578; public const int SlideOutRight = 17432579; }
	}
}

namespace Android.Runtime
{
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property)]
	public sealed class GeneratedEnumAttribute : Attribute { }

	public static class ResourceIdManager
	{
		/// <summary>Resource ids are already final in the app's designer; nothing to update.</summary>
		public static void UpdateIdValues() { }
	}
}

namespace Android.OS
{
	public class Bundle : Java.Lang.Object { }
	public class PersistableBundle : Java.Lang.Object { }

	public enum BuildVersionCodes { P = 28 }

	public static class Build
	{
		public static readonly string Manufacturer = "Emulation";
		public static readonly string Model = "ConsoleDevice";
		public static class VERSION
		{
			public static readonly string Codename = "REL";
			public static readonly string Release = "9";
			public static readonly string BaseOs = "";
			public static readonly BuildVersionCodes SdkInt = BuildVersionCodes.P;
		}
	}

	public static class Environment
	{
		public const string DirectoryDownloads = "Download";
		public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Device.Folder("sdcard"));
	}
}

namespace Android.Util
{
	public static class Log
	{
		/// <summary>
		/// This stub always returns 0, while Android's Log.e returns the number of bytes written.
		/// </summary>
		public static int Error(string tag, string msg) { Console.Error.WriteLine("E/" + tag + ": " + msg); return 0; }
	}

	public class DisplayMetrics : Java.Lang.Object
	{
		public int WidthPixels { get; set; } = 1080;
		public int HeightPixels { get; set; } = 1920;
		public float Density { get; set; } = 3f;
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string text;
		Uri(string text) { this.text = text; }
		public static Uri Parse(string uriString) => new Uri(uriString);
		public override string ToString() => text;
	}
}

namespace Android.Provider
{
	public static class Settings
	{
		public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
		public const string ActionApplicationSettings = "android.settings.APPLICATION_SETTINGS";
	}
}

namespace Android.Graphics.Drawables
{
	public class Drawable : Java.Lang.Object { }
}

namespace Android.Graphics
{
	/// <summary>Wraps a System.Drawing bitmap (libgdiplus), so Compress writes real image bytes.</summary>
	public class Bitmap : Java.Lang.Object
	{
		public enum CompressFormat { Jpeg, Png, Webp }
		internal readonly System.Drawing.Bitmap Image;
		internal Bitmap(System.Drawing.Bitmap image) { Image = image; }

		public bool Compress(CompressFormat format, int quality, Stream stream)
		{
			using (var buffer = new MemoryStream())
			{
				// The quality argument is ignored and Webp is written as JPEG here; Android's
				// Compress honours both and can return false.
				Image.Save(buffer, format == CompressFormat.Png ? System.Drawing.Imaging.ImageFormat.Png : System.Drawing.Imaging.ImageFormat.Jpeg);
				buffer.Position = 0;
				buffer.CopyTo(stream);
			}
			return true;
		}
	}
}

namespace Android.Locations
{
	public enum Availability { OutOfService, TemporarilyUnavailable, Available }

	public class Location : Java.Lang.Object
	{
		public Location(string provider) { Provider = provider; }
		public string Provider { get; }
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public override string ToString() => Provider + " " + Latitude + "," + Longitude;
	}

	public interface ILocationListener
	{
		void OnLocationChanged(Location location);
		void OnProviderDisabled(string provider);
		void OnProviderEnabled(string provider);
		void OnStatusChanged(string provider, [Android.Runtime.GeneratedEnum] Availability status, Android.OS.Bundle extras);
	}

	public class LocationManager : Java.Lang.Object { }
}
