// Plain stand-in for the Android host: activities, the application context and alert dialogs (Android.App).
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using Android.Emulation;
using Android.OS;
using Android.Views;

namespace Android.App
{
	public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public string Theme { get; set; }
		public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
		public SoftInput WindowSoftInputMode { get; set; }
	}

	/// <summary>The application; Application.Context is the app-wide context.</summary>
	public class Application : Context
	{
		public static Context Context { get; } = new Application();
	}

	/// <summary>One screen. The device keeps a stack of them and drives OnCreate, OnResume and OnActivityResult.</summary>
	public class Activity : Context
	{
		internal Activity Caller;
		internal int RequestCode = -1;
		internal Result ResultCode = Result.Canceled;
		internal Intent ResultData;
		internal View Content;
		internal bool Finishing, Destroyed;

		public Intent Intent { get; set; }
		public bool IsFinishing => Finishing;
		public LayoutInflater LayoutInflater => new LayoutInflater(this);
		public override Context ApplicationContext => Application.Context;

		protected internal virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState) => OnCreate(savedInstanceState);
		protected internal virtual void OnResume() { }
		protected internal virtual void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Result resultCode, Intent data) { }

		/// <summary>Back: finishes with Canceled and no data.</summary>
		public virtual void OnBackPressed() { SetResult(Result.Canceled); Finish(); }

		public void SetContentView(int layoutResID) => Content = Layouts.Inflate(this, layoutResID);
		public T FindViewById<T>(int id) where T : View => Content?.FindViewById<T>(id);

		public override void StartActivity(Intent intent) => Device.StartActivity(this, intent, -1);
		public void StartActivityForResult(Intent intent, int requestCode) => Device.StartActivity(this, intent, requestCode);
		/// <summary>
		/// The transition animations are ignored here; Android would play the given enter and exit
		/// animations.
		/// </summary>
		public void OverridePendingTransition(int enterAnim, int exitAnim) { }

		public void SetResult(Result resultCode) => SetResult(resultCode, null);
		public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }

		/// <summary>Closes the screen after the current UI work, as Android does.</summary>
		public void Finish()
		{
			if (Finishing) return;
			Finishing = true;
			Looper.Post(() => Device.Finished(this));
		}

		public void RunOnUiThread(Action action)
		{
			if (Looper.IsUiThread) action(); else Looper.Post(action);
		}

		internal bool NoHistory => GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true;
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) { Which = which; }
		public int Which { get; }
	}

	public class Dialog : Java.Lang.Object
	{
		internal readonly Activity Owner;
		internal string Title, Message;
		internal bool Cancelable = true;
		internal readonly List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>> Buttons = new List<KeyValuePair<string, EventHandler<DialogClickEventArgs>>>();

		public Dialog(Context context)
		{
			Device.CheckLooper();
			// A context that is not an activity leaves Owner null, and such a dialog still shows
			// over whichever screen is on top; Android throws BadTokenException when a dialog
			// built on the application context is shown.
			Owner = context as Activity;
		}

		/// <summary>
		/// This setting is ignored here; on Android it decides whether a touch outside the dialog
		/// cancels it.
		/// </summary>
		public void SetCanceledOnTouchOutside(bool cancel) { }
		public void SetCancelable(bool flag) { Cancelable = flag; }

		public void Show()
		{
			Device.CheckLooper();
			Device.ShowDialog(this);
		}

		public void Dismiss() => Device.Dialogs.Remove(this);
	}

	public class AlertDialog : Dialog
	{
		AlertDialog(Context context) : base(context) { }

		public class Builder : Java.Lang.Object
		{
			readonly Context context;
			string title, message;
			bool cancelable = true;
			EventHandler<DialogClickEventArgs> positive, neutral, negative;
			string positiveText, neutralText, negativeText;

			public Builder(Context context) { this.context = context; }

			public Builder SetTitle(string title) { this.title = title; return this; }
			public Builder SetMessage(string message) { this.message = message; return this; }
			public Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }
			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { positiveText = text; positive = handler; return this; }
			public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { neutralText = text; neutral = handler; return this; }
			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { negativeText = text; negative = handler; return this; }

			/// <summary>Throws off the UI thread, as Android's Looper check does.</summary>
			public AlertDialog Create()
			{
				var d = new AlertDialog(context) { Title = title, Message = message, Cancelable = cancelable };
				// Buttons in Android's order on screen: neutral, negative, positive.
				void Add(string text, EventHandler<DialogClickEventArgs> h, int which)
				{
					if (text != null) d.Buttons.Add(new KeyValuePair<string, EventHandler<DialogClickEventArgs>>(text, (s, e) => h?.Invoke(s, new DialogClickEventArgs(which))));
				}
				Add(neutralText, neutral, -3);
				Add(negativeText, negative, -2);
				Add(positiveText, positive, -1);
				return d;
			}

			public AlertDialog Show()
			{
				var d = Create();
				d.Show();
				return d;
			}
		}
	}
}
