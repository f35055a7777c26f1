// Stand-in for Xamarin.Android's Android.Webkit: a WebView that records the URL it loads and tells its
// clients the page finished; it fetches and shows nothing.
using Android.Content;
using Android.Util;

namespace Android.Webkit
{
	public class WebView : Android.Views.View
	{
		WebViewClient client;
		WebChromeClient chrome;

		public WebView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Settings = new WebSettings();
		}

		public WebSettings Settings { get; private set; }

		public string Url { get; private set; }

		public void SetWebViewClient(WebViewClient client)
		{
			this.client = client;
		}

		public void SetWebChromeClient(WebChromeClient client)
		{
			chrome = client;
		}

		/// <summary>Records the URL; then, on the main thread, progress 100 to the chrome client and OnPageFinished.</summary>
		public void LoadUrl(string url)
		{
			Url = url;
			new Android.OS.Handler(Android.OS.Looper.MainLooper).Post(() => {
				if (chrome != null)
					chrome.OnProgressChanged(this, 100);
				if (client != null)
					client.OnPageFinished(this, url);
			});
		}

		public override string HostDescribe()
		{
			return Url;
		}
	}

	public class WebSettings : Java.Lang.Object
	{
		public bool LoadWithOverviewMode { get; set; }

		public bool UseWideViewPort { get; set; }
	}

	public class WebViewClient : Java.Lang.Object
	{
		public virtual bool ShouldOverrideUrlLoading(WebView view, string url)
		{
			return false;
		}

		public virtual void OnPageFinished(WebView view, string url)
		{
		}
	}

	public class WebChromeClient : Java.Lang.Object
	{
		public virtual void OnProgressChanged(WebView view, int newProgress)
		{
		}
	}
}
