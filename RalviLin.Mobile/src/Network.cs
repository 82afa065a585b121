using System;
using Android.Content;
using Android.Net;
namespace RalviLin.Mobile
{
    /// <summary>
    /// Classe statica di gestione dello stato di connettività del dispositivo
    /// </summary>
    public class Network
    {
        /// <summary>
        /// Permette di identificare la connettività del dispositivo
        /// verificando se è presente o meno  una risorsa di rete generica (GPRS, WIFI o 3G)
        /// </summary>
        public static bool DetectNetwork (Android.Content.Context context)
        {
            try {
                // Any failure, including a missing service or permission, ends in the catch and
                // reports no network.
                ConnectivityManager connectivityManager = (ConnectivityManager)context.GetSystemService (Context.ConnectivityService);
                NetworkInfo activeConnection = connectivityManager.ActiveNetworkInfo;
                // Connected only when an active network exists and reports IsConnected; a null
                // active network means offline.
                if (!((activeConnection != null) && activeConnection.IsConnected)) {
                    return false;
                } else {
                    return true;
                }
            } catch (Exception) {
                return false;
            }

        }
    }
}
