/*
 * Shows modal prompts on Android in two ways. AlertBox builds and shows a non-cancelable
 * AlertDialog inside its constructor and reports the chosen button through AlertClick.
 * AlertMessage is a full-screen activity that reads its label, button and checkbox texts from
 * intent extras. It returns the pressed button and the checkbox state as its activity result.
 * AlertBox needs no separate show call, and AlertMessage hooks its buttons in OnCreate and unhooks
 * them in Dispose just before finishing.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content.Res;
using Android.Content.PM;

namespace RalteLor.Code
{
    /// <summary>
    /// Dialog wrapper whose whole work happens in the constructor; the instance only needs to stay
    /// referenced so a caller can listen to AlertClick.
    /// </summary>
    internal class AlertBox
    {
        /// <summary>
        /// Builder kept until a button is clicked; each click handler disposes it and sets the
        /// field to null, so it is null once the dialog has answered.
        /// </summary>
        private AlertDialog.Builder alert;

        /// <summary>
        /// Raised once per button press with a null sender; the args carry OK, No or Cancel. A
        /// caller can subscribe after the constructor returns because the click arrives later.
        /// </summary>
        public event EventHandler<AltertEventArgs> AlertClick;
		
		/// <summary>
		/// The non-null texts choose the buttons. With only OKText, one button in the negative slot
		/// reports OK. Adding CancelText gives OK as positive and Cancel as negative reporting No.
		/// Example: new AlertBox(ctx, "T", "M", "Yes", "No") shows Yes and No and reports OK or No.
		/// </summary>
		public AlertBox(Context context, string Title, string Message, string OKText = "OK", string CancelText = null, string AbortText = null)
		{
			// Any exception while building leaves no dialog on screen, and AlertClick is then
			// never raised.
			try
			{
				alert = new AlertDialog.Builder(context);
                alert.SetTitle(Title);
                alert.SetMessage(Message);

                if (CancelText == null && AbortText == null)
                {
                    alert.SetNegativeButton(OKText, delegate (object sender, DialogClickEventArgs e)
                    {
                        if (AlertClick != null)
                            AlertClick(null, new AltertEventArgs(null, AltertEventArgs.AlertButton.OK));

                        alert.Dispose();
                        alert = null;
                    });
                }

                if (CancelText != null && AbortText == null)
                {
                    alert.SetPositiveButton(OKText, delegate (object sender, DialogClickEventArgs e)
                    {
                        if (AlertClick != null)
                            AlertClick(null, new AltertEventArgs(null, AltertEventArgs.AlertButton.OK));

                        alert.Dispose();
                        alert = null;
                    });

                    alert.SetNegativeButton(CancelText, delegate (object sender, DialogClickEventArgs e)
                    {
                        if (AlertClick != null)
                            AlertClick(null, new AltertEventArgs(null, AltertEventArgs.AlertButton.No));

                        alert.Dispose();
                        alert = null;
                    });
                }

                // The two branches above need AbortText to be null, so this is the only branch
                // that runs once AbortText is given. OK is positive, CancelText is neutral
                // reporting No, and AbortText is negative reporting Cancel.
                if (AbortText != null)
                {
                    alert.SetPositiveButton(OKText, delegate (object sender, DialogClickEventArgs e)
                    {
                        if (AlertClick != null)
                            AlertClick(null, new AltertEventArgs(null, AltertEventArgs.AlertButton.OK));

                        alert.Dispose();
                        alert = null;
                    });

                    alert.SetNeutralButton(CancelText, delegate (object sender, DialogClickEventArgs e)
                    {
                        if (AlertClick != null)
                            AlertClick(null, new AltertEventArgs(null, AltertEventArgs.AlertButton.No));

                        alert.Dispose();
                        alert = null;
                    });

                    alert.SetNegativeButton(AbortText, delegate (object sender, DialogClickEventArgs e)
                    {
                        if (AlertClick != null)
                            AlertClick(null, new AltertEventArgs(null, AltertEventArgs.AlertButton.Cancel));

                        alert.Dispose();
                        alert = null;
                    });
                }

                // The back key and outside touches cannot close the dialog, so it ends only
                // through one of its buttons.
                alert.SetCancelable(false);
                alert.Show();
            }
			catch
			{
			}
		}
    }

    /// <summary>
    /// Portrait prompt started with the extras Label, btnLeft, btnMiddle, btnRight and lblSwitch.
    /// It answers with Result.Ok and the extras Pressed and Switch.
    /// </summary>
    [Activity(Theme = "@style/Theme.NoTitle", WindowSoftInputMode = SoftInput.AdjustPan, ScreenOrientation = ScreenOrientation.Portrait)]
    public class AlertMessage : Activity
    {
        private TextView lblText;
        private Button btnLeft;
        private Button btnMiddle;
        private Button btnRight;
        private CheckBox chkSwitch;
        private ScrollView scrollView;

        /// <summary>
        /// Written into the Pressed result extra as its int value: Left 0, Middle 1, Right 2.
        /// </summary>
        public enum ButtonPressed
        {
            Left,
            Middle,
            Right,
        }

        public delegate void UnloadedDelegate(object sender, ButtonPressed e, bool Checked);

        public event UnloadedDelegate Unloaded;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The Label extra must be present, since its character count picks the layout. At 400
            // characters or fewer AlertMessage is used, and at 401 or more AlertMessageScroll is
            // used.
            var length = Intent.GetStringExtra("Label").Count();

            if (length <= 400)
            {
                SetContentView(Resource.Layout.AlertMessage);
            }
            else
            {
                SetContentView(Resource.Layout.AlertMessageScroll);
            }

            // Views must be found before the texts below are assigned and before the click
            // handlers are hooked.
            SetupOutlets();
            SetupTheme();
            SetupLabels();
            SetupEvents();

            lblText.Text = Intent.GetStringExtra("Label");
            btnLeft.Text = Intent.GetStringExtra("btnLeft");
            btnMiddle.Text = Intent.GetStringExtra("btnMiddle");
            btnRight.Text = Intent.GetStringExtra("btnRight");
            chkSwitch.Text = Intent.GetStringExtra("lblSwitch");
            // Every control starts hidden: buttons become Invisible and keep their space in the
            // layout, while the checkbox becomes Gone and takes no space.
            chkSwitch.Visibility = ViewStates.Gone;
            btnLeft.Visibility = ViewStates.Invisible;
            btnMiddle.Visibility = ViewStates.Invisible;
            btnRight.Visibility = ViewStates.Invisible;
            chkSwitch.Visibility = ViewStates.Gone;

            // Only controls given non-empty text are shown; e.g. btnLeft "OK" with the other texts
            // empty shows a single button on the left.
            if (btnLeft.Text != "")
                btnLeft.Visibility = ViewStates.Visible;

            if (btnMiddle.Text != "")
                btnMiddle.Visibility = ViewStates.Visible;

            if (btnRight.Text != "")
                btnRight.Visibility = ViewStates.Visible;

            if (chkSwitch.Text != "")
                chkSwitch.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Only detaches the click handlers. Because it hides the base Dispose with new, a call
        /// made through an Activity or IDisposable reference runs the base method instead.
        /// </summary>
        public new void Dispose()
        {
            RemoveEvents();
        }

        private void SetupOutlets()
        {
            btnLeft = FindViewById<Button>(Resource.Id.btnLeft);
            btnMiddle = FindViewById<Button>(Resource.Id.btnMiddle);
            btnRight = FindViewById<Button>(Resource.Id.btnRight);
            lblText = FindViewById<TextView>(Resource.Id.lblText);
            chkSwitch = FindViewById<CheckBox>(Resource.Id.chkSwitch);
            scrollView = FindViewById<ScrollView>(Resource.Id.scrollView);
        }

        private void SetupTheme()
        {
        }

        private void SetupLabels()
        {
        }

        private void SetupEvents()
        {
            btnLeft.Click += BtnLeft_TouchUpInside;
            btnMiddle.Click += BtnMiddle_TouchUpInside;
            btnRight.Click += BtnRight_TouchUpInside;
        }

        /// <summary>
        /// The result intent carries the pressed button and the checkbox state. SetResult comes
        /// before Finish so the starting activity receives them.
        /// </summary>
        private void BtnLeft_TouchUpInside(object sender, EventArgs e)
        {
            var intent = new Intent();
            intent.PutExtra("Pressed", (int)ButtonPressed.Left);
            intent.PutExtra("Switch", chkSwitch.Checked);
            SetResult(Result.Ok, intent);
            Dispose();
            Finish();
        }

        /// <summary>
        /// Same as the left handler but reports Middle, stored as 1.
        /// </summary>
        private void BtnMiddle_TouchUpInside(object sender, EventArgs e)
        {
            var intent = new Intent();
            intent.PutExtra("Pressed", (int)ButtonPressed.Middle);
            intent.PutExtra("Switch", chkSwitch.Checked);
            SetResult(Result.Ok, intent);
            Dispose();
            Finish();
        }

        /// <summary>
        /// Same as the left handler but reports Right, stored as 2.
        /// </summary>
        private void BtnRight_TouchUpInside(object sender, EventArgs e)
        {
            var intent = new Intent();
            intent.PutExtra("Pressed", (int)ButtonPressed.Right);
            intent.PutExtra("Switch", chkSwitch.Checked);
            SetResult(Result.Ok, intent);
            Dispose();
            Finish();
        }

        private void RemoveEvents()
        {
            btnLeft.Click -= BtnLeft_TouchUpInside;
            btnMiddle.Click -= BtnMiddle_TouchUpInside;
            btnRight.Click -= BtnRight_TouchUpInside;
        }
    }
}
