// Plain stand-in for the Android host: widgets and adapters (Android.Widget). No rendering; the console device lists them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
	public class TextView : View
	{
		string text = "";
		public TextView(Context context) : base(context) { }
		/// <summary>Null reads back as "", as on Android.</summary>
		public string Text { get => text; set => text = value ?? ""; }
	}

	public class EditText : TextView { public EditText(Context context) : base(context) { } }
	public class Button : TextView { public Button(Context context) : base(context) { } }
	public class CheckBox : Button { public CheckBox(Context context) : base(context) { } public bool Checked { get; set; } }
	public class ImageView : View { public ImageView(Context context) : base(context) { } }
	public class ProgressBar : View { public ProgressBar(Context context) : base(context) { } }
	public class ScrollView : ViewGroup { public ScrollView(Context context) : base(context) { } }
	public class RelativeLayout : ViewGroup { public RelativeLayout(Context context) : base(context) { } }
	public class LinearLayout : ViewGroup { public LinearLayout(Context context) : base(context) { } }

	public class DatePicker : View
	{
		public DatePicker(Context context) : base(context) { }
		public DateTime DateTime { get; set; } = DateTime.Today;
	}

	public abstract class BaseAdapter : Java.Lang.Object
	{
		public abstract int Count { get; }
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
		public virtual object GetItem(int position) => null;
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }
		public override object GetItem(int position) => this[position];
	}

	/// <summary>Rows are TextViews showing each item's text, as simple_spinner_item does.</summary>
	public class ArrayAdapter<T> : BaseAdapter<T>
	{
		readonly Context context;
		readonly T[] items;
		/// <summary>
		/// The resource id is ignored: each row is a new TextView showing the item's ToString(),
		/// whereas Android inflates the given layout.
		/// </summary>
		public ArrayAdapter(Context context, int textViewResourceId, T[] objects) { this.context = context; items = objects; }
		/// <summary>
		/// Ignored here, so a Spinner's drop-down rows look the same as its closed row; Android
		/// inflates this layout for the drop-down.
		/// </summary>
		public void SetDropDownViewResource(int resource) { }
		public override int Count => items.Length;
		public override T this[int position] => items[position];
		public override long GetItemId(int position) => position;
		public override View GetView(int position, View convertView, ViewGroup parent) =>
			new TextView(context) { Text = items[position]?.ToString() };
	}

	public abstract class AdapterView : ViewGroup
	{
		protected AdapterView(Context context) : base(context) { }

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(int position) { Position = position; }
			public int Position { get; }
		}

		public class ItemSelectedEventArgs : ItemClickEventArgs { public ItemSelectedEventArgs(int position) : base(position) { } }

		BaseAdapter adapter;
		internal readonly List<View> Rows = new List<View>();       // row views kept, as a list recycles them
		public BaseAdapter Adapter { get => adapter; set { adapter = value; Rows.Clear(); OnAdapterSet(); } }
		internal virtual void OnAdapterSet() { }

		public event EventHandler<ItemClickEventArgs> ItemClick;
		internal void PerformItemClick(int position) => ItemClick?.Invoke(this, new ItemClickEventArgs(position));

		/// <summary>The adapter's view for that row, handing back the row's previous view to recycle.</summary>
		internal View RowView(int position)
		{
			while (Rows.Count <= position) Rows.Add(null);
			return Rows[position] = adapter.GetView(position, Rows[position], this);
		}
	}

	public abstract class AbsListView : AdapterView
	{
		protected AbsListView(Context context) : base(context) { }

		public class ScrollEventArgs : EventArgs { }
		public class ScrollStateChangedEventArgs : EventArgs { }

		/// <summary>
		/// Nothing in this stub raises Scroll or ScrollStateChanged, while Android raises them as
		/// the list scrolls.
		/// </summary>
		public event EventHandler<ScrollEventArgs> Scroll;
		public event EventHandler<ScrollStateChangedEventArgs> ScrollStateChanged;
	}

	public class ListView : AbsListView { public ListView(Context context) : base(context) { } }

	public class Spinner : AdapterView
	{
		public Spinner(Context context) : base(context) { }

		public int SelectedItemPosition { get; private set; } = -1;
		public object SelectedItem => SelectedItemPosition >= 0 && SelectedItemPosition < (Adapter?.Count ?? 0) ? Adapter.GetItem(SelectedItemPosition) : null;
		public void SetSelection(int position) => SelectedItemPosition = position;
		internal override void OnAdapterSet() => SelectedItemPosition = Adapter != null && Adapter.Count > 0 ? 0 : -1;

		public event EventHandler<ItemSelectedEventArgs> ItemSelected;
		internal void Select(int position)
		{
			SetSelection(position);
			ItemSelected?.Invoke(this, new ItemSelectedEventArgs(position));
		}
	}
}
