using System;
using Android.Content;
using Android.Widget;
using Android.App;
using Android.Views;

namespace TZAndroid
{
    public class NotificationUtils
    {
        public static void DeveloperToast(Context context, string Txt)
        {
        }

        /// <summary>
        /// High-level toast for displaying a nice stack-traceless message oriented for display to users 
        /// </summary>
        public static void UserToast(Context context, string Txt)
        {
            // Any failure to show the toast falls back to a short toast with only the exception
            // message. A second failure there is not caught.
            try
            {
                // Long duration, so users have time to read the message.
                Toast.MakeText(context, Txt, ToastLength.Long).Show();
            }
            catch (Exception ex)
            {
                Toast.MakeText(context, "Toast Exp:\n" + ex.Message, ToastLength.Short).Show();
                return;
            }
        }
    }
}
