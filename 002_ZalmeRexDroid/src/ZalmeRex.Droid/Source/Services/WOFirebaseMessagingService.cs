/*
 * Receives Firebase Cloud Messaging events in an Android service. A message that carries a
 * notification payload has its title and body rebroadcast as an intent with action
 * "com.zalmerex.app", so receivers elsewhere in the app can react. Data-only messages are dropped.
 * New registration tokens are passed to SendRegistrationToServer. SendNotification builds a local
 * notification with three action buttons that open MainActivity, and creates its channel first on
 * Android 8.0 and later.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Firebase.Messaging;
using System;
using ZalmeRex.Droid.Source.Views.Activities;
using Java.Lang;
using Android.Media;
using Console = System.Console;

namespace ZalmeRex.Droid.Source.Services
{
    /// <summary>
    /// Exported=false keeps other apps from starting the service. The MESSAGING_EVENT filter is how
    /// Firebase routes incoming messages here. Name fixes the Java class name that is registered in
    /// the manifest.
    /// </summary>
    [Service(Exported = false, Name = "com.zalmerex.app.WOFirebaseMessagingService"), IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class WOFirebaseMessagingService : FirebaseMessagingService
    {
        // Firebase calls this when the device's registration token is issued or rotated.
        public override void OnNewToken(string token)
        {
            SendRegistrationToServer(token);
        }

        public override void OnMessageReceived(RemoteMessage remoteMessage)
        {
            RemoteMessage.Notification n = remoteMessage.GetNotification();
            Console.WriteLine("notification =>" , n);
            // A message without a notification block (data-only) returns here, and nothing is
            // broadcast.
            if (n == null)
            {
                return;
            }
            // messageTitle receives Body and messageBody receives Title. The PutExtra calls below
            // pair them so that "title" carries the notification's Title and "msg" carries its
            // Body.
            string messageTitle = n.Body;
            string messageBody = n.Title;

            // Broadcast the News
            Intent notifications = new Intent("com.zalmerex.app");
            notifications.PutExtra("title", messageBody);
            notifications.PutExtra("msg", messageTitle);
            // This is an implicit broadcast matched only by the action string, so any receiver
            // registered for "com.zalmerex.app" gets it.
            SendBroadcast(notifications);
        }
        private void SendRegistrationToServer(string token)
        {

        }

        void SendNotification(string title, string messageBody)
        {
            // Tapping the notification body opens MainActivity. ClearTop reuses an existing
            // instance by finishing the activities above it.
            var intent = new Intent(this, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.OneShot);

            var intent2 = new Intent(this, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            var pendingIntent2 = PendingIntent.GetActivity(this, 0, intent2, PendingIntentFlags.OneShot);


            var intent3 = new Intent(this, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            var pendingIntent3 = PendingIntent.GetActivity(this, 0, intent3, PendingIntentFlags.OneShot);


            var intent4 = new Intent(this, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            var pendingIntent4 = PendingIntent.GetActivity(this, 0, intent4, PendingIntentFlags.OneShot);



            // The channel id comes from string resources. The builder and the O+ channel must
            // share this id.
            var channelId = Resources.GetString(Resource.String.default_notification_channel_id);

            // You need to add buttons via the Builder, and also the intents to take actions when the user clicks each button
            var notificationBuilder = new NotificationCompat.Builder(this, channelId)
                                 .SetSmallIcon(Resource.Drawable.notification_icon)
                                 .SetContentTitle(title)
                                 .SetContentText(messageBody)
                                 .SetAutoCancel(true)
                                 .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification))
                                 .SetContentIntent(pendingIntent)
                                 .AddAction(Resource.Drawable.notification_icon, "Action 1", pendingIntent2)
                                 .AddAction(Resource.Drawable.notification_icon, "Action 2", pendingIntent3)
                                 .AddAction(Resource.Drawable.notification_icon, "Action 3", pendingIntent4);

            var notificationManager = (NotificationManager)GetSystemService(NotificationService);

            // Notification channels exist only from API 26. Re-creating a channel with an existing
            // id does not duplicate it.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                NotificationChannel channel = new NotificationChannel(channelId,
                                                                     Resources.GetString(Resource.String.default_notification_channel_name),
                                                                     NotificationImportance.Default);

                notificationManager.CreateNotificationChannel(channel);
            }

            // Because the id is fixed at 0, each call replaces the previously shown notification
            // instead of stacking a new one.
            notificationManager.Notify(0, notificationBuilder.Build());
        }

    }
}
