// Plain stand-in for the Android host: views, view groups and the layout inflater that reads the app's embedded .axml layouts (Android.Views).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Emulation;

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	[Flags]
	public enum SoftInput { StateUnspecified = 0, StateHidden = 2, StateAlwaysHidden = 3, AdjustResize = 16, AdjustPan = 32 }

	public class ViewPropertyAnimator : Java.Lang.Object { }

	/// <summary>A view: id, visibility, tag, enabled state and Click. Nothing is drawn.</summary>
	public class View : Java.Lang.Object
	{
		internal string Kind;                  // element name when the layout used a class with no stand-in

		public View(Context context) { Context = context; }

		public Context Context { get; }
		public int Id { get; set; }
		public object Tag { get; set; }
		public bool Enabled { get; set; } = true;
		public ViewStates Visibility { get; set; }
		public ViewGroup Parent { get; internal set; }
		public object WindowToken => Parent == null ? this : Parent.WindowToken;

		public event EventHandler Click;
		internal void PerformClick() => Click?.Invoke(this, EventArgs.Empty);

		public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) { }
		public ViewPropertyAnimator Animate() => new ViewPropertyAnimator();
		public void ScrollBy(int x, int y) { }

		/// <summary>Like Android's, a view of another type under that id throws InvalidCastException.</summary>
		public T FindViewById<T>(int id) where T : View => (T)Find(id);
		internal virtual View Find(int id) => Id == id && id != 0 ? this : null;
		internal virtual IEnumerable<View> Children => Enumerable.Empty<View>();
	}

	public class ViewGroup : View
	{
		readonly List<View> children = new List<View>();
		public ViewGroup(Context context) : base(context) { }

		internal void Add(View child) { child.Parent = this; children.Add(child); }
		internal override IEnumerable<View> Children => children;
		internal override View Find(int id) => base.Find(id) ?? children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);
	}

	public class LayoutInflater : Java.Lang.Object
	{
		readonly Context context;
		internal LayoutInflater(Context context) { this.context = context; }

		/// <summary>With a root the new views are added to it and the root is returned, as on Android.</summary>
		public View Inflate(int resource, ViewGroup root)
		{
			var v = Layouts.Inflate(context, resource);
			if (root == null) return v;
			root.Add(v);
			return root;
		}
	}
}

namespace Android.Views.InputMethods
{
	public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

	/// <summary>There is no soft keyboard on the console device.</summary>
	public class InputMethodManager : Java.Lang.Object
	{
		public bool HideSoftInputFromWindow(object windowToken, HideSoftInputFlags flags) => true;
	}
}

namespace Android.Emulation
{
	using Android.Views;
	using Android.Widget;

	/// <summary>Builds a view tree from the app's embedded layout/NAME.axml, NAME being the Resource.Layout constant's name.</summary>
	internal static class Layouts
	{
		const string AndroidNs = "http://schemas.android.com/apk/res/android";

		internal static View Inflate(Context context, int layoutId)
		{
			var app = context is Android.App.Activity ? context.GetType().Assembly : Device.App;
			string name = Device.ResourceName(app, "Layout", layoutId)
				?? throw new InvalidOperationException($"Resources$NotFoundException: no Resource.Layout constant has the value {layoutId}");
			return InflateNamed(context, app, name);
		}

		static View InflateNamed(Context context, Assembly app, string name)
		{
			using (var s = app.GetManifestResourceStream("layout/" + name + ".axml"))
			{
				if (s == null) throw new InvalidOperationException($"Resources$NotFoundException: layout/{name}.axml is not embedded in {app.GetName().Name}");
				return Build(context, app, XDocument.Load(s).Root);
			}
		}

		static View Build(Context context, Assembly app, XElement e)
		{
			string Attr(string n) => (string)e.Attribute(XName.Get(n, AndroidNs)) ?? (string)e.Attribute(n);
			string tag = e.Name.LocalName;
			if (tag == "include") return InflateNamed(context, app, Attr("layout").Substring(Attr("layout").IndexOf('/') + 1));

			var type = ViewType(app, tag);
			var v = type != null ? (View)Activator.CreateInstance(type, context)
				: e.HasElements ? new ViewGroup(context) { Kind = tag } : new View(context) { Kind = tag };

			string id = Attr("id");
			if (id != null) v.Id = Device.IdOf(app, id.Substring(id.IndexOf('/') + 1));
			if (v is TextView tv && Attr("text") != null) tv.Text = Attr("text");
			if (v is CheckBox cb) cb.Checked = Attr("checked") == "true";
			if (Attr("enabled") == "false") v.Enabled = false;
			switch (Attr("visibility")) { case "gone": v.Visibility = ViewStates.Gone; break; case "invisible": v.Visibility = ViewStates.Invisible; break; }

			if (v is ViewGroup g)
				foreach (var child in e.Elements()) g.Add(Build(context, app, child));
			return v;
		}

		/// <summary>The stand-in class of that name in Android.Widget or Android.Views, or a custom view by its full name.</summary>
		static Type ViewType(Assembly app, string tag)
		{
			var own = typeof(View).Assembly;
			var t = tag.Contains('.')
				? own.GetTypes().Concat(app.GetTypes()).FirstOrDefault(x => string.Equals(x.FullName, tag, StringComparison.OrdinalIgnoreCase))
				: own.GetType("Android.Widget." + tag) ?? own.GetType("Android.Views." + tag);
			return t != null && typeof(View).IsAssignableFrom(t) && !t.IsAbstract ? t : null;
		}
	}
}
