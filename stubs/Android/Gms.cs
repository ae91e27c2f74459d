// Plain stand-in for the Android host: Google Play services (availability, API client, fused location), backed by the console device's gps fix.
using Android.Content;
using Android.Emulation;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Locations;
using Android.OS;

namespace Android.Gms.Common
{
	public class ConnectionResult : Java.Lang.Object
	{
		public const int Success = 0;
	}

	/// <summary>Play services are always present on the console device.</summary>
	public class GoogleApiAvailability : Java.Lang.Object
	{
		public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();
		public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
		public bool IsUserResolvableError(int errorCode) => false;
	}
}

namespace Android.Gms.Common.Apis
{
	public class Api : Java.Lang.Object { }

	public class GoogleApiClient : Java.Lang.Object
	{
		public interface IConnectionCallbacks
		{
			void OnConnected(Bundle connectionHint);
			void OnConnectionSuspended(int cause);
		}

		public interface IOnConnectionFailedListener
		{
			void OnConnectionFailed(ConnectionResult result);
		}

		readonly IConnectionCallbacks callbacks;
		GoogleApiClient(IConnectionCallbacks callbacks) { this.callbacks = callbacks; }

		public bool IsConnected { get; private set; }

		/// <summary>Connects asynchronously, as on Android: connected (and OnConnected called) once the UI queue gets to it.</summary>
		public void Connect()
		{
			if (IsConnected) return;
			Looper.Post(() => { if (IsConnected) return; IsConnected = true; callbacks?.OnConnected(null); });
		}

		public class Builder : Java.Lang.Object
		{
			readonly IConnectionCallbacks callbacks;
			public Builder(Context context, IConnectionCallbacks connectedListener, IOnConnectionFailedListener connectionFailedListener) { callbacks = connectedListener; }
			public Builder AddApi(Api api) => this;
			public GoogleApiClient Build() => new GoogleApiClient(callbacks);
		}
	}
}

namespace Android.Gms.Location
{
	public class LocationRequest : Java.Lang.Object { }

	public interface IFusedLocationProviderApi
	{
		Android.Locations.Location GetLastLocation(GoogleApiClient client);
	}

	public static class LocationServices
	{
		public static readonly Api API = new Api();
		public static IFusedLocationProviderApi FusedLocationApi { get; } = new Fused();

		/// <summary>The device's last fix, set by the console's gps command; null before one or while not connected.</summary>
		sealed class Fused : IFusedLocationProviderApi
		{
			public Android.Locations.Location GetLastLocation(GoogleApiClient client) => client != null && client.IsConnected ? Device.Fix : null;
		}
	}
}
