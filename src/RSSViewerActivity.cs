/*
 * Shows one news post in a WebView. The page address is a fixed prefix plus the "openurl" extra
 * from the starting intent. ChromeClient shows the progress bar while a page loads and hides it at
 * 100, and WVClient keeps tapped links inside the same view. Up navigation simply finishes the
 * activity.
 */
using System.Text;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Android.Webkit;

namespace WelteLin
{
	[Activity(Label="RSSViewerActivity", Theme="@style/Theme.AppCompat")]					
    public class RSSViewerActivity : ActionBarActivity
    {
        /// <summary>
        /// Static so the nested ChromeClient can reach it; the most recently created activity's bar
        /// is the one used.
        /// </summary>
        static ProgressBar pbLoading;
        WebView RSSView;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            this.ActionBar.SetDisplayShowTitleEnabled(false);
            this.ActionBar.SetDisplayHomeAsUpEnabled(true);

            this.SetContentView(Resource.Layout.RSSActivity);

            pbLoading = FindViewById<ProgressBar>(Resource.Id.webProgressBar);
            RSSView = FindViewById<WebView>(Resource.Id.rssView);

            // Fits the page to the screen width instead of showing it at its natural size.
            RSSView.Settings.LoadWithOverviewMode = true;
            RSSView.Settings.UseWideViewPort = true;

            RSSView.SetWebViewClient(new WVClient());
            RSSView.SetWebChromeClient(new ChromeClient());

            // The starting intent must carry extras with "openurl"; HomeTabFragment puts the row's
            // link there.
            Bundle extras = this.Intent.Extras;
            RSSView.LoadUrl("https://www.vendor.example/temp/iphone/news.php?post="+extras.GetString("openurl"));
        }

        public override bool OnSupportNavigateUp()
        {
            this.Finish();
            return true;
        }

        class ChromeClient : WebChromeClient
        {
            public override void OnProgressChanged(WebView view, int progress)
            {
                // Shows the bar again when a new load starts after an earlier one had hidden it.
                if(progress < 100 && RSSViewerActivity.pbLoading.Visibility == ViewStates.Gone)
                {
                    RSSViewerActivity.pbLoading.Visibility = ViewStates.Visible;
                }

                if(progress == 100)
                {
                    RSSViewerActivity.pbLoading.Visibility = ViewStates.Gone;
                }
            }
        }

        class WVClient : WebViewClient
        {
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                // Loading the address itself and returning true keeps link navigation inside this
                // WebView.
                view.LoadUrl(url);
                return true;
            }
        }

    }
}
