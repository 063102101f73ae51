/*
 * Launcher activity that starts Xamarin.Forms, passes screen rotation to AppView.Orientation and
 * sends permission and activity results back to waiting callbacks. A location request needs
 * GeolocationCallback and GeolocationOrigin set before the permission prompt. A file chooser needs
 * UploadMessage set and must use FILECHOOSER_RESULTCODE. StartActivity keeps a one-shot callback
 * that OnActivityResult calls and then clears. Because ConfigurationChanges lists ScreenSize and
 * Orientation, a rotation calls OnConfigurationChanged instead of recreating the activity. The
 * intent filter also opens links that use the vardguiden scheme.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.OS;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Android.Webkit;
using Xamarin.Essentials;
using Torrilor.Droid;

namespace Torrilor.Droid
{
    [Activity(Label = "1177 Vårdguiden",
              Icon = "@mipmap/icon",
              Theme = "@style/MainTheme",
              MainLauncher = true,
              ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    [IntentFilter(new[] { Intent.ActionView },
                 Categories = new[] { Intent.CategoryBrowsable, Intent.CategoryDefault },
                 DataScheme = "vardguiden")]
    public class MainActivity : FormsAppCompatActivity
    {
        // Request code that OnActivityResult treats as a file chooser. A StartActivity call that
        // uses code 1 also reaches that branch after its own callback runs.
        private static int FILECHOOSER_RESULTCODE = 1;
        // Only the latest StartActivity callback is kept, so a second call made before a result
        // arrives replaces the first.
        private System.Action<int, Android.App.Result, Intent> _resultCallbackValue;

        // Hides the base Instance. It is set only after LoadApplication, so it is still null while
        // the App constructor runs.
        public static new FormsAppCompatActivity Instance { get; private set; }
        public static GeolocationPermissions.ICallback GeolocationCallback { get; set; }
        public static string GeolocationOrigin { get; set; }
        public static IValueCallback UploadMessage { get; set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Xamarin.Forms.Forms.Init(this, bundle);
            LoadApplication(new App());

            // The static fields outlive the activity, so this drops any callback left over from an
            // earlier instance.
            MainActivity.GeolocationCallback = null;
            Instance = this;
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            // There is no default case, so a rotation value outside these four leaves AppView's
            // rotation as it was.
            switch (this.WindowManager.DefaultDisplay.Rotation)
            {
                case SurfaceOrientation.Rotation0:
                    AppView.Orientation.Rotation = AppView.Rotation.Rotation0;
                    break;

                case SurfaceOrientation.Rotation90:
                    AppView.Orientation.Rotation = AppView.Rotation.Rotation90;
                    break;

                case SurfaceOrientation.Rotation180:
                    AppView.Orientation.Rotation = AppView.Rotation.Rotation180;
                    break;

                case SurfaceOrientation.Rotation270:
                    AppView.Orientation.Rotation = AppView.Rotation.Rotation270;
                    break;
            }
        }

        // RequestCode.Location carries the web view's location request; the answer is sent to the stored
        // origin, and the callback is cleared whether or not one was waiting.
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Essentials sees every result first, so its own permission requests complete even
            // when the location branch below handles the code.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            if (requestCode == (int)RequestCode.Location)
            {
                if (GeolocationCallback != null)
                {
                    // An empty grantResults array, as when the prompt is dismissed, counts as
                    // denied. The false argument tells the web view not to remember the answer.
                    bool granted = grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted;
                    GeolocationCallback.Invoke(GeolocationOrigin, granted, false);
                }

                GeolocationCallback = null;
            }
            else
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
        }

        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent intent)
        {
            // This callback runs for any request code, before the file chooser check, and is
            // cleared after one use.
            if (_resultCallbackValue != null)
            {
                _resultCallbackValue(requestCode, resultCode, intent);
                _resultCallbackValue = null;
            }

            if (requestCode == FILECHOOSER_RESULTCODE)
            {
                if (null == UploadMessage)
                    return;

                // For example, a Canceled result or a missing intent gives null. Only an Ok result
                // with an intent passes intent.Data through.
                Java.Lang.Object result = intent == null || resultCode != Result.Ok ? null : intent.Data;
                if (result != null)
                {
                    UploadMessage.OnReceiveValue(result);
                }
                else
                {
                    // The callback still receives the null. Because of the early return,
                    // UploadMessage keeps its value, and only a non-null result reaches the line
                    // that clears it.
                    UploadMessage.OnReceiveValue(result);
                    return;
                }

                UploadMessage = null;
            }
        }

        public void StartActivity(Intent intent, int requestCode, System.Action<int, Android.App.Result, Intent> resultCallback)
        {
            // The callback is stored before the activity starts, so it is already in place when
            // the result arrives.
            _resultCallbackValue = resultCallback;
            this.StartActivityForResult(intent, requestCode);
        }
    }
}
