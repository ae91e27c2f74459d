// Plain stand-in for the Android host's SignaturePad component (Xamarin.Controls.SignaturePadView): strokes come from the console's sign command.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Android.Content;

namespace Xamarin.Controls
{
	public class SignaturePadView : Android.Widget.RelativeLayout
	{
		internal readonly List<PointF[]> Strokes = new List<PointF[]>();
		const int CanvasWidth = 600, CanvasHeight = 300, Pad = 5;

		public SignaturePadView(Context context) : base(context) { }

		public bool IsBlank => Strokes.Count == 0;

		internal void AddStroke(IEnumerable<PointF> points) => Strokes.Add(points.ToArray());

		/// <summary>The strokes drawn black on white with System.Drawing; cropped to them (plus a margin) when asked.</summary>
		public Android.Graphics.Bitmap GetImage(bool shouldCrop, bool keepAspectRatio)
		{
			var all = Strokes.SelectMany(s => s).ToArray();
			float left = 0, top = 0, width = CanvasWidth, height = CanvasHeight;
			if (shouldCrop && all.Length > 0)
			{
				left = all.Min(p => p.X) - Pad; top = all.Min(p => p.Y) - Pad;
				width = all.Max(p => p.X) + Pad - left + 1; height = all.Max(p => p.Y) + Pad - top + 1;
			}
			var bmp = new Bitmap((int)width, (int)height);
			using (var g = Graphics.FromImage(bmp))
			using (var pen = new Pen(Color.Black, 3))
			{
				g.Clear(Color.White);
				g.TranslateTransform(-left, -top);
				foreach (var s in Strokes)
					if (s.Length == 1) g.FillEllipse(Brushes.Black, s[0].X - 1.5f, s[0].Y - 1.5f, 3, 3);
					else if (s.Length > 1) g.DrawLines(pen, s);
			}
			return new Android.Graphics.Bitmap(bmp);
		}
	}
}
