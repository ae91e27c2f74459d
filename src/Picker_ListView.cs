/*
 * An activity that only runs the base creation step; it sets no layout and reads no intent data.
 */
using Android.App;
using Android.OS;
using Android.Content;
using RalteLor;
using RalteLor.Security;
using Android.Widget;
using Android.Views;

namespace RalteLor
{
    [Activity(Label = "Picker_ListView")]

    public class Picker_ListView : Activity

    {

        protected override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);

        }
    
    }
    
}
