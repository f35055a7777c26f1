/*
 * Static helpers that ask the system connectivity service about the currently active network.
 */
using System;
using Android.Net;

using Android.Runtime;
using Android.App;

namespace WelteLin
{
    public static class Reachability
    {
        public static ConnectivityManager ConnectivityManager
        {
            // The service is looked up again on every read and is null if the cast fails.
            get { return Android.App.Application.Context.GetSystemService("connectivity") as ConnectivityManager; }
        }

        public static bool IsActiveNetworkWifi
        {
            get
            {
                NetworkInfo netInfo = ConnectivityManager.ActiveNetworkInfo;
                // With no active network, netInfo is null and the result is false.
                return (netInfo != null && netInfo.Type == ConnectivityType.Wifi);
            }
        }

        public static bool IsNetworkAvailable()
        {

            NetworkInfo netInfo = Reachability.ConnectivityManager.ActiveNetworkInfo;
            if (netInfo != null && netInfo.IsConnected)
                return true;
            return false;
        }


    }
}
