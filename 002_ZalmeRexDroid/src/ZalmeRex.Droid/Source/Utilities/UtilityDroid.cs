/*
 * Gathers static Android helpers used across the app: fragment transactions into the
 * mainFrameLayout container, keyboard control, runtime permission checks, the app's
 * external-storage folders, alerts and toasts, service company logo and service-type image
 * lookups, MIME detection, locale-specific contexts, Play services and notification channel setup,
 * opening files, picking documents and creating the local database. The class has no fields, so
 * every call works only on its arguments and platform services. WriteLogD is the shared debug
 * logger, also called from the path and bitmap helpers. GetMimeType feeds the image checks and
 * OpenFileIntent, and OpenFileIntent reports its failures through ShowAlertDialog.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Gms.Common;
using Android.Graphics;
using Android.Locations;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using Java.IO;
using Java.Util;
using SQLite.Net.Platform.XamarinAndroid;
using System;
using System.Linq;
using ZalmeRex.Droid.Source.App;
using ZalmeRex.Droid.Source.Views.CustomViews;
using ZalmeRex.Resources;

namespace ZalmeRex.Droid.Source.Utilities
{
    public class UtilityDroid
    {
        /// <summary>
        /// Shows a fragment in mainFrameLayout only when no fragment with the same tag is found, so
        /// a second call with that tag does nothing. addFragment chooses between placing the
        /// fragment over the current content and replacing it. A null backStackFragmentName keeps
        /// the transaction off the back stack, so Back does not undo it. Any exception is logged
        /// rather than thrown.
        /// </summary>
        public static void SetFragment(Android.Support.V4.App.FragmentManager fragmentManager,
            Android.Support.V4.App.Fragment fragment, string fragmentTagName, string backStackFragmentName,
            Bundle extras = null, bool addFragment = true, bool showAnimationWhileTransition = true)
        {
            try
            {
                var currentFragment = fragmentManager.FindFragmentByTag(fragmentTagName);

                if (currentFragment == null)
                {
                    // Arguments are replaced only when extras are supplied, so any arguments
                    // already on the fragment survive a null extras.
                    if (extras != null)
                    {
                        fragment.Arguments = extras;
                    }
                    var transaction = fragmentManager.BeginTransaction();

                    if (showAnimationWhileTransition)
                    {
                        // The four animations are enter, exit, and the pop-enter and pop-exit
                        // played when this entry is popped from the back stack.
                        transaction.SetCustomAnimations(Resource.Animation.side_slide_in, Resource.Animation.slide_out, Resource.Animation.slide_in, Resource.Animation.side_slide_out);
                    }

                    if (addFragment)
                    {
                        transaction.Add(Resource.Id.mainFrameLayout, fragment, fragmentTagName);

                    }
                    else
                    {
                        transaction.Replace(Resource.Id.mainFrameLayout, fragment, fragmentTagName);
                    }




                    if (backStackFragmentName != null)
                    {
                        transaction.AddToBackStack(backStackFragmentName);
                    }
                    transaction.Commit();
                }
            }
            catch (System.Exception ex)
            {
                WriteLogD(nameof(UtilityDroid), (ex != null && !string.IsNullOrEmpty(ex.Message)) ? ex.Message : "Error while SetFragment");
            }
        }

        /// <summary>
        /// Returns the fragment the manager finds for the mainFrameLayout container, or null when
        /// there is none.
        /// </summary>
        public static Android.Support.V4.App.Fragment GetCurrentFragment(Android.Support.V4.App.FragmentManager fragmentManager)
        {
            return (fragmentManager.FindFragmentById(Resource.Id.mainFrameLayout));
        }

        public static void HideSoftKeyboard(Android.App.Activity activity)
        {
            // Uses the window token of the currently focused view. With no focused view there is
            // no token, and the call does nothing.
            try
            {
                // Check if no view has focus:
                View view = activity.CurrentFocus;
                if (view != null)
                {
                    InputMethodManager imm = (Android.Views.InputMethods.InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                    imm.HideSoftInputFromWindow(view.WindowToken, 0);
                }
            }
            catch (System.Exception ex)
            {
                WriteLogD("UtilityDroid_HideSoftKeyboard", (ex != null && !string.IsNullOrEmpty(ex.Message)) ? ex.Message : "Exception while HideSoftKeyboard");
            }
        }

        public static void HideSoftKeyboard(Android.App.Activity activity, Android.Views.View view)
        {
            // Takes the view explicitly, so the keyboard can be closed even when the activity
            // reports no focused view.
            try
            {
                if (view != null)
                {
                    InputMethodManager imm = (Android.Views.InputMethods.InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                    imm.HideSoftInputFromWindow(view.WindowToken, 0);
                }
            }
            catch (System.Exception ex)
            {
                WriteLogD("UtilityDroid_HideSoftKeyboard", (ex != null && !string.IsNullOrEmpty(ex.Message)) ? ex.Message : "Exception while HideSoftKeyboard");
            }
        }

        public static void ShowSoftKeyboard(Android.App.Activity activity, Android.Views.View view)
        {
            InputMethodManager imm = (Android.Views.InputMethods.InputMethodManager)activity.GetSystemService(Context.InputMethodService);
            // Focus is requested before ShowSoftInput because the input method opens for the
            // focused view. Unlike the hide overloads, this method does not catch exceptions.
            view.RequestFocus();
            imm.ShowSoftInput(view, 0);
        }

        public static bool IsStoragePermissionGranted(Android.App.Activity activity)
        {
            // Below API 21 this returns true without checking. From 21 on, both write and read
            // external storage must be granted; if either is missing, the result is false.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
            {
                if (ContextCompat.CheckSelfPermission(activity, Android.Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Granted
                    && ContextCompat.CheckSelfPermission(activity, Android.Manifest.Permission.ReadExternalStorage) == Android.Content.PM.Permission.Granted)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        public static bool IsCameraPermissionGranted(Android.App.Activity activity)
        {
            // Before API 23 permissions are granted at install time, so true is returned; from 23
            // the camera permission is checked at run time.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 23)
            {
                if (ContextCompat.CheckSelfPermission(activity, Android.Manifest.Permission.Camera) == Android.Content.PM.Permission.Granted)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        public static Java.IO.File CreateNewProfilePicFilePath()
        {
            Java.IO.File storageDir = CreateDirectoryForPictures();
            // Only builds a File object named ProfilePic_<guid>.jpg inside the pictures folder.
            // The file itself is not created, though the folder is made if it is missing.
            Java.IO.File image = new Java.IO.File(storageDir, string.Format("ProfilePic_{0}.jpg", System.Guid.NewGuid()));
            return image;
        }

        public static Java.IO.File CreateDirectoryForPictures()
        {
            // Points to ZalmeRex/Images under external storage. Mkdirs also creates the ZalmeRex
            // parent when neither folder exists. Its result is not checked, so the returned
            // directory may still be absent.
            var dir = new Java.IO.File((string)global::Android.OS.Environment.ExternalStorageDirectory, "ZalmeRex/Images");
            if (!dir.Exists())
            {
                dir.Mkdirs();
            }
            return dir;
        }

        public static void ShowAlertDialog(Android.App.Activity activity, string title, string message)
        {
            // A null or finishing activity is skipped silently, so no dialog is attached to an
            // activity that is going away.
            if (activity == null || (activity != null && activity.IsFinishing))
            {
                return;
            }

            CustomAlertDialog alertDialog = new CustomAlertDialog(activity, title, message, ZalmeRexStringResource.OkayText, ZalmeRexStringResource.CancelText, false);
            // Both overloads build the same dialog with Okay and Cancel labels and let the user
            // dismiss it with Back.
            alertDialog.SetCancelable(true);
            alertDialog.Show();
        }

        public static void ShowAlertDialog(Android.App.Activity activity, string title, Android.Text.SpannableString spannableStringMessage)
        {
            if (activity == null || (activity != null && activity.IsFinishing))
            {
                return;
            }

            // Same as the overload above, except the message is a SpannableString, so any styling
            // spans in the text are kept.
            CustomAlertDialog alertDialog = new CustomAlertDialog(activity, title, spannableStringMessage, ZalmeRexStringResource.OkayText, ZalmeRexStringResource.CancelText, false);
            alertDialog.SetCancelable(true);
            alertDialog.Show();
        }

        public static void ShowToast(Android.App.Activity activity, string message, ToastLength toastLength)
        {
            // Uses the same null-or-finishing guard as the dialogs before showing the toast.
            if (activity == null || (activity != null && activity.IsFinishing))
            {
                return;
            }

            Android.Widget.Toast.MakeText(activity, message, toastLength).Show();
        }

        public static Android.Graphics.Bitmap GetServiceCompanyLogoBitmap(Android.App.Activity activity, string serviceCompanyName, string serviceTypeCode = null)
        {
            Android.Graphics.Bitmap bmpServiceComapnyLogo = null;
            // A null name returns null without touching resources. Any other name decodes the
            // drawable chosen by GetServiceCompanyLogoResId, which falls back to a default logo,
            // so unknown names still produce a bitmap.
            if (serviceCompanyName == null)
            {
                return null;
            }

            bmpServiceComapnyLogo = BitmapFactory.DecodeResource(activity.Resources, GetServiceCompanyLogoResId(serviceCompanyName, serviceTypeCode));
            return bmpServiceComapnyLogo;
        }

        /// <summary>
        /// Maps a service company name to a drawable id by exact match after lowercasing, so names
        /// that differ only in letter case get the same id. The first matching branch wins. Several
        /// names, including their import variants and some alternate spellings, share one logo. A
        /// null name returns -1.
        /// </summary>
        public static int GetServiceCompanyLogoResId(string serviceCompanyName, string serviceTypeCodeOrName = null)
        {
            int logoResId = -1;
            if (serviceCompanyName == null)
            {
                return logoResId;
            }
            if (serviceCompanyName.ToLower().Equals("aramex"))
            {
                logoResId = Resource.Drawable.icon_aramex_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("couriers please"))
            {
                logoResId = Resource.Drawable.icon_couriers_please_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("dhl"))
            {
                logoResId = Resource.Drawable.icon_dhl_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("dhl(import)"))
            {
                logoResId = Resource.Drawable.icon_dhl_logo_import;
            }
            else if (serviceCompanyName.ToLower().Equals("dhl parcel"))
            {
                logoResId = Resource.Drawable.icon_dhl_parcel_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("dhl Parcel(import)"))
            {
                logoResId = Resource.Drawable.icon_dhl_parcel_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("dpd"))
            {
                logoResId = Resource.Drawable.icon_dpd_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("dxexpress"))
            {
                logoResId = Resource.Drawable.icon_dx_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("dxfreight"))
            {
                logoResId = Resource.Drawable.icon_dx_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("exfreight") || serviceCompanyName.ToLower().Equals("freight"))
            {
                logoResId = Resource.Drawable.icon_exfreight_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("fastway"))
            {
                logoResId = Resource.Drawable.icon_fastway_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("fedex"))
            {
                logoResId = Resource.Drawable.icon_fedex_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("hermes"))
            {
                // For this company the logo depends on the service type: the second logo is used
                // when the lowercased type contains either parcel-shop marker, so "PShop Next Day"
                // gives logo 2, while a null or empty type gives logo 1.
                if (!string.IsNullOrEmpty(serviceTypeCodeOrName) && (serviceTypeCodeOrName.ToLower().Contains("pshop") || serviceTypeCodeOrName.ToLower().Contains("parcel shop")))
                {
                    logoResId = Resource.Drawable.icon_hermes_logo_2;
                }
                else
                {
                    logoResId = Resource.Drawable.icon_hermes_logo_1;
                }
            }
            else if (serviceCompanyName.ToLower().Equals("interlink express"))
            {
                logoResId = Resource.Drawable.icon_interlink_express_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("palletways"))
            {
                logoResId = Resource.Drawable.icon_palletways_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("pallex"))
            {
                logoResId = Resource.Drawable.icon_pallex_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("sf express"))
            {
                logoResId = Resource.Drawable.icon_sf_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("sf express(import)"))
            {
                logoResId = Resource.Drawable.icon_sf_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("startrack"))
            {
                logoResId = Resource.Drawable.icon_startrack_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("tnt"))
            {
                logoResId = Resource.Drawable.icon_tnt_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("tnt(import)"))
            {
                logoResId = Resource.Drawable.icon_tnt_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("ukmail"))
            {
                logoResId = Resource.Drawable.icon_uk_mail_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("ups"))
            {
                logoResId = Resource.Drawable.icon_ups_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("ups freight"))
            {
                logoResId = Resource.Drawable.icon_ups_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("ups freight(import)"))
            {
                logoResId = Resource.Drawable.icon_ups_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("ups(import)"))
            {
                logoResId = Resource.Drawable.icon_ups_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("whistl"))
            {
                logoResId = Resource.Drawable.icon_whistle_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("yodel"))
            {
                logoResId = Resource.Drawable.icon_yodel_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("upsg"))
            {
                logoResId = Resource.Drawable.icon_ups_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("dsv"))
            {
                logoResId = Resource.Drawable.icon_dsv_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("hitrans"))
            {
                logoResId = Resource.Drawable.icon_hitrans_logo;
            }
            else if (serviceCompanyName.ToLower().Equals("city sprint") || serviceCompanyName.ToLower().Equals("citysprint"))
            {
                logoResId = Resource.Drawable.icon_city_sprint_logo;
            }
            else
            {
                // Unlisted names get a default logo rather than -1, so every non-null name yields
                // a real drawable id.
                logoResId = Resource.Drawable.icon_default_service_company_logo;
            }
            return logoResId;
        }

        public static int GetCitySprintServiceTypeImage(string serviceTypeName)
        {
            // Maps a service type name to a vehicle image using the same lowercased exact match.
            // Unlike the logo lookup there is no default: both null and unmatched names return -1,
            // which callers have to check before using it as a resource id.
            int imageResId = -1;
            if (serviceTypeName == null)
            {
                return imageResId;
            }
            if (serviceTypeName.ToLower().Equals("large van"))
            {
                imageResId = Resource.Drawable.icon_large_van;
            }
            else if (serviceTypeName.ToLower().Equals("bike"))
            {
                imageResId = Resource.Drawable.icon_bike;
            }
            else if (serviceTypeName.ToLower().Equals("priority bike"))
            {
                imageResId = Resource.Drawable.icon_priority_bike;
            }
            else if (serviceTypeName.ToLower().Equals("priority transit"))
            {
                imageResId = Resource.Drawable.icon_priority_transit_van;
            }
            else if (serviceTypeName.ToLower().Equals("priority van"))
            {
                imageResId = Resource.Drawable.icon_priority_van;
            }
            else if (serviceTypeName.ToLower().Equals("push bike"))
            {
                imageResId = Resource.Drawable.icon_push_bike;
            }
            else if (serviceTypeName.ToLower().Equals("small van"))
            {
                imageResId = Resource.Drawable.icon_small_van;
            }

            return imageResId;
        }

        public static void WriteLogD(string tag, string value)
        {
            // Debug-level log call that the helpers in this namespace use with a tag and a
            // message.
            Log.Debug(tag, value);
        }




        /// <summary>
        /// Getting the mime type of the file from its uri
        /// </summary>
        /// <param name="context"></param>
        /// <param name="uri"></param>
        /// <returns></returns>
        public static string GetMimeType(Context context, Android.Net.Uri uri)
        {
            string mimeType = null;
            // For content URIs the owning provider reports the type. Other schemes derive it from
            // the file extension in the URI string. Either way the result is null when the type is
            // unknown.
            if (uri.Scheme.Equals("content"))
            {
                ContentResolver cr = context.ContentResolver;
                mimeType = cr.GetType(uri);
            }
            else
            {
                string fileExtension = MimeTypeMap.GetFileExtensionFromUrl(uri.ToString());
                // The extension is lowercased so that "report.PDF" resolves the same way as
                // "report.pdf", to application/pdf.
                mimeType = MimeTypeMap.Singleton.GetMimeTypeFromExtension(fileExtension.ToLower());
            }

            return mimeType;
        }


        public static bool ValidateImageFileFromUri(Context context, Android.Net.Uri capturedImageUri)
        {

            // The image decision rests on the MIME type that was reported, which may be null, and
            // not on the file contents.
            string mimeType = UtilityDroid.GetMimeType(context, capturedImageUri);

            return ZalmeRex.SharedUtilities.ApplicationUtility.IsImageMimeType(mimeType);

        }

        public static bool ValidateJpegImageFileFromUri(Context context, Android.Net.Uri capturedImageUri)
        {

            // Same flow as ValidateImageFileFromUri, but passed to the shared JPEG-only check.
            string mimeType = UtilityDroid.GetMimeType(context, capturedImageUri);

            return ZalmeRex.SharedUtilities.ApplicationUtility.IsJpegImageMimeType(mimeType);

        }


        /// <summary>
        /// Returns the path of the app's local directory, creating it when missing
        /// </summary>
        public static string GetDormeVexLocalDirPath()
        {
            // Uses a ZalmeRex folder at the external storage root. Mkdir creates only that one
            // level, and the path is returned whether or not creation succeeded.
            string dirPath = global::Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/ZalmeRex";

            Java.IO.File file = new Java.IO.File(dirPath);

            if (file != null)
            {
                if (!file.Exists() || !file.IsDirectory)
                {
                    file.Mkdir();
                }
            }

            return file.AbsolutePath;
        }

        /// <summary>
        /// Returns the path of a file in the app's local directory
        /// </summary>
        /// <param name="fileName"></param>
        public static string GetZalmeRexLocalDirFilePath(string fileName)
        {
            // Calling this creates the local folder as a side effect. fileName is appended after a
            // slash as given, so "a.pdf" becomes <root>/ZalmeRex/a.pdf, while a name containing
            // slashes points into subfolders that are not created here.
            string filePath = GetDormeVexLocalDirPath();
            string destinationPath = filePath + "/" + fileName;

            return destinationPath;
        }

        public static int CalculateToolBarHeight(Context context)
        {
            int actionBarHeight = 0;

            // Reads the theme's actionBarSize attribute as a pixel dimension; if the theme does
            // not define it, the default 0 is returned.
            TypedArray styledAttributes = context.Theme.ObtainStyledAttributes(new int[] { Android.Resource.Attribute.ActionBarSize });
            actionBarHeight = (int)styledAttributes.GetDimension(0, 0);
            // The TypedArray is recycled right after the read and must not be used afterwards.
            styledAttributes.Recycle();

            return actionBarHeight;
        }

        public static Context CreateConfigurationContextAsPerSelectedLocale(Context activityContext, string localeCode)
        {
            // The code is split on '-': "en-GB" gives Locale("en", "GB") and "fr" gives
            // Locale("fr"). Parts after the second are ignored, so "zh-Hant-TW" becomes
            // Locale("zh", "Hant").
            string[] splitLocaleCodes = localeCode.Split('-');

            Configuration overrideConfiguration = activityContext.Resources.Configuration;
            Locale locale = (splitLocaleCodes != null && splitLocaleCodes.Length > 1) ? new Locale(splitLocaleCodes[0], splitLocaleCodes[1]) : (splitLocaleCodes != null && splitLocaleCodes.Length == 1) ? new Locale(splitLocaleCodes[0]) : null;
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.JellyBean)
            {
                overrideConfiguration.SetLocale(locale);
            }
            else
            {
                overrideConfiguration.Locale = locale;
            }

            // Resources loaded through the returned context use the chosen locale.
            Context activityWithNewConfiguration = activityContext.CreateConfigurationContext(overrideConfiguration);

            return activityWithNewConfiguration;
        }

        /// <summary>
        /// Check for google play services
        /// </summary>
        /// <returns>The play services are available.</returns>
        /// <param name="activity">Activity.</param>
        public static string IsPlayServicesAvailable(Android.App.Activity activity)
        {
            // An empty string means Play services are ready. Otherwise the result holds the
            // library's message for errors the user can resolve, or the app's own string resource
            // for any other error.
            string errorString = "";
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(activity);
            if (resultCode != ConnectionResult.Success)
                if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                    errorString = GoogleApiAvailability.Instance.GetErrorString(resultCode);
                else
                    errorString = activity.Resources.GetString(Resource.String.GooglePlayServicesErrorMessageText);

            return errorString;
        }

        /// <summary>
        /// Creates the notification channel.
        /// </summary>
        /// <param name="activity">Activity.</param>
        /// <param name="channelId">Channel identifier.</param>
        /// <param name="channelName">Channel name.</param>
        public static void CreateNotificationChannel(Android.App.Activity activity, string channelId, string channelName)
        {
            // Notification channels exist only from API 26 (O), so earlier versions return without
            // doing anything.
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return;
            }

            // Uses default importance. The description text is fixed and does not depend on
            // channelName.
            var channel = new NotificationChannel(channelId, channelName, NotificationImportance.Default)
            {
                Description = "Firebase Cloud Messages appear in this channel"
            };

            var notificationManager = (NotificationManager)activity.GetSystemService(Context.NotificationService);
            notificationManager.CreateNotificationChannel(channel);
        }

        /// <summary>
        /// Resizes an image resource to the specified width and height.
        /// </summary>
        /// <param name="activity"></param>
        /// <param name="resId">Res identifier.</param>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        public static Bitmap ResizeImageResource(Android.App.Activity activity, int resId, int width, int height)
        {
            Bitmap imgBitmap = BitmapFactory.DecodeResource(activity.Resources, resId);
            Matrix resizeMatrix = new Matrix();

            // ScaleToFit.Center uses one scale factor for both axes, so the image fits inside
            // width by height with its aspect ratio kept. For example, a 200 by 100 image with a
            // 50 by 50 target scales by 0.25 and yields a 50 by 25 bitmap.
            resizeMatrix.SetRectToRect(new RectF(0, 0, imgBitmap.Width, imgBitmap.Height), new RectF(0, 0, width, height), Matrix.ScaleToFit.Center);

            Bitmap resizedBmp = Bitmap.CreateBitmap(imgBitmap, 0, 0, imgBitmap.Width, imgBitmap.Height, resizeMatrix, true);
            return resizedBmp;
        }

        /// <summary>
        /// Shows an alert for an empty path or a missing file; otherwise it opens the file in
        /// another app through a view intent. activityNotFoundException is the message text shown
        /// when no installed app can handle the file's type.
        /// </summary>
        public static void OpenFileIntent(Android.App.Activity activity, string filePath, string activityNotFoundException)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                UtilityDroid.ShowAlertDialog(activity, ZalmeRexStringResource.AlertText, activity.Resources.GetString(Resource.String.FileNotFoundText));
                return;
            }

            Java.IO.File file = new Java.IO.File(filePath);

            if (file == null || (file != null && !file.Exists()))
            {
                UtilityDroid.ShowAlertDialog(activity, ZalmeRexStringResource.AlertText, activity.Resources.GetString(Resource.String.FileNotFoundText));
                return;
            }

            Intent intent = new Intent(Intent.ActionView);
            Android.Net.Uri uri = null;
            // From API 24 (N) a file URI must not be handed to another app, so a content URI is
            // issued by the FileProvider registered under the package name plus ".provider".
            // GetUriForFile throws if no such provider is configured or the file lies outside its
            // paths. Older versions pass a plain file URI.
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.N)
            {
                uri = FileProvider.GetUriForFile(activity, activity.ApplicationContext.PackageName + ".provider", file);
            }
            else
            {
                uri = Android.Net.Uri.FromFile(file);
            }

            // For a FileProvider URI this goes through the content-scheme branch of GetMimeType.
            string mimeType = UtilityDroid.GetMimeType(activity, uri);

            intent.SetDataAndType(uri, mimeType);
            // NewTask is set before the read grant is added, because SetFlags replaces any earlier
            // flags. The read grant lets the receiving app open the content URI.
            intent.SetFlags(ActivityFlags.NewTask);
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            try
            {
                activity.StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
                UtilityDroid.ShowAlertDialog(activity, ZalmeRexStringResource.AlertText, activityNotFoundException);
            }
        }

        public static void ConfigureDatabase()
        {
            try
            {
                // Create local database
                var sqlitePlatform = new SQLitePlatformAndroid();
              var path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                // Runs SetDatabaseInfo with the Personal folder and the Android SQLite platform
                // before CreateAllTables. Any failure is written to the console and not rethrown,
                // so execution carries on without a database.
                DataLayer.DatabaseHelper.SetDatabaseInfo(path, sqlitePlatform);
                DataLayer.DatabaseHelper.CreateAllTables();
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine(ex);
            }

        }

        /// <summary>
        /// Opens a picker for images, Word and Excel files, plain text and PDF. The chosen item
        /// comes back to the fragment's OnActivityResult under requestCode.
        /// </summary>
        public static void OpenDocumentPicker(Android.Support.V4.App.Fragment context, int requestCode)
        {
            string[] mimeTypes = new string[] { "image/*", "application/msword", "application/vnd.openxmlformats-officedocument.wordprocessingml.document", "application/vnd.ms-excel", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet", "text/plain", "application/pdf" };

            Intent intent = new Intent(Intent.ActionGetContent);

            intent.AddCategory(Intent.CategoryOpenable);
            if ((int)Build.VERSION.SdkInt >= (int)BuildVersionCodes.Kitkat)
            {
                intent.SetType(mimeTypes.Length == 1 ? mimeTypes[0] : "*/*");
                if (mimeTypes.Length != 0)
                {
                    intent.PutExtra(Intent.ExtraMimeTypes, mimeTypes);
                }
            }
            else
            {
                string mimeTypesStr = "";

                foreach (string mimeType in mimeTypes)
                {
                    mimeTypesStr += mimeType + "|";
                }
                intent.SetType(mimeTypesStr.Substring(0, mimeTypesStr.Length - 1));
            }

            context.StartActivityForResult(intent, requestCode);

        }
    }
}
