/*
 * Acts as the app's launcher screen: each time it resumes, it starts a background task that opens
 * MainActivity, and NoHistory keeps it off the back stack.
 */
using System.Threading.Tasks;

using Android;
using Android.App;
using Android.Content;
using Android.OS;

namespace RalteLor
{
    [Activity(MainLauncher = true, NoHistory = true)]
    public class SplashScreen : Activity
    {
        static readonly string TAG = "X:" + typeof(SplashScreen).Name;

        public override void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            base.OnCreate(savedInstanceState, persistentState);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The task is created unstarted, so Start on the next line is what schedules it.
            Task startupWork = new Task(() => {
                SimulateStartup();
            });
            startupWork.Start();
        }

        async void SimulateStartup()
        {
            StartActivity(new Intent(Application.Context, typeof(MainActivity)));
        }
    }
}
