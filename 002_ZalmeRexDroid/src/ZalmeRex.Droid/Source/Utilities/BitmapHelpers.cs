using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Media;
using Android.Net;
using System;
using System.IO;
using static ZalmeRex.Droid.Source.App.ZalmeRexApp;
using Uri = Android.Net.Uri;

namespace ZalmeRex.Droid.Source.Utilities
{
    /// <summary>
    /// Helpers that decode images from a file path or a content Uri. Most decodes use Rgb565, which
    /// takes 2 bytes per pixel and has no alpha channel.
    /// </summary>
    public static class BitmapHelpers
    {
        public static Bitmap LoadAndResizeBitmap(this string fileName, int width, int height)
        {
            // First we get the the dimensions of the file on disk
            BitmapFactory.Options options = new BitmapFactory.Options { InJustDecodeBounds = true };
            // With InJustDecodeBounds set, DecodeFile returns no bitmap. It only fills OutWidth
            // and OutHeight, so the size is known without allocating pixels.
            BitmapFactory.DecodeFile(fileName, options);
            int outHeight = options.OutHeight;
            int outWidth = options.OutWidth;

            // Next we calculate the ratio that we need to resize the image by
            // in order to fit the requested dimensions.
            int inSampleSize = 1;

            if (outHeight > height || outWidth > width)
            {
                // Example: a 4000x3000 file asked to fit 800x600 is wider than tall, so the value
                // is 3000 / 600 = 5. BitmapFactory rounds it down to 4, giving 1000x750. width and
                // height are divisors here, so they must be non-zero once the image exceeds them.
                inSampleSize = outWidth > outHeight
                    ? outHeight / height
                    : outWidth / width;
            }

            // Now we will load the image and have BitmapFactory resize it for us.
            options.InSampleSize = inSampleSize;
            options.InPreferredConfig= Bitmap.Config.Rgb565;
            // Must be cleared before the second decode, or it would again return only the bounds.
            options.InJustDecodeBounds = false;
            Bitmap resizedBitmap = BitmapFactory.DecodeFile(fileName, options);

            return resizedBitmap;
        }



        public static Bitmap GetBitmapFromFile(this string fileName)
        {
            // First we get the the dimensions of the file on disk
            BitmapFactory.Options options = new BitmapFactory.Options { InJustDecodeBounds = true };
            BitmapFactory.DecodeFile(fileName, options);
            int outHeight = options.OutHeight;
            int outWidth = options.OutWidth;

            int inSampleSize = 1;

            // Now we will load the image and have BitmapFactory resize it for us.
            options.InSampleSize = inSampleSize;
            // The image is decoded at full resolution; only the pixel format is reduced.
            options.InPreferredConfig = Bitmap.Config.Rgb565;
            options.InJustDecodeBounds = false;
            Bitmap resizedBitmap = BitmapFactory.DecodeFile(fileName, options);

            return resizedBitmap;
        }



        /// <summary>
        /// Function will be used for resizing bitmap(As per requirement)
        /// </summary>
        /// <param name="filePath">File path for resizing bitmap</param>
        /// <param name="selectedImage">Resizing bitmap</param>
        /// <returns>Resizing bitmap</returns>
        public static Android.Graphics.Bitmap GetImageResized(string filePath, Android.Net.Uri selectedImage)
        {
            Bitmap bitmap = null;

            // auto scale down the image if it bigger then size allows
            int[] sampleSizes = new int[] { 5, 3, 2, 1 };
            // Tries the coarsest sample size first and keeps the first decode at least 400 px
            // wide. The decoder rounds 5 down to 4 and 3 down to 2. Example: a 1000 px wide image
            // gives 250 (too narrow), then 500 (kept).
            int i = 0;
            do
            {
                bitmap = DecodeBitmap(selectedImage, sampleSizes[i]);
                i++;
            }
            while ((bitmap == null || bitmap.Width < 400) && i < sampleSizes.Length);

            // Null only when every sample size failed to open or decode the Uri.
            if (bitmap == null)
            {
                return null;
            }

            int rotation = GetRotation(selectedImage, true);
            bitmap = Rotate(bitmap, rotation);
            // Saved after rotation, so the file matches the returned bitmap.
            Save(filePath, bitmap);
            return bitmap;
        }


        /// <summary>
        /// Function will be used for resizing bitmap(As per requirement)
        /// </summary>
        /// <param name="filePath">File path for resizing bitmap</param>
        /// <param name="selectedImage">Resizing bitmap</param>
        /// <returns>Resizing bitmap</returns>
        public static Android.Graphics.Bitmap GetThumbImageResized(string filePath, Android.Net.Uri selectedImage)
        {
            Bitmap bitmap = null;

            // auto scale down the image if it bigger then size allows
            int[] sampleSizes = new int[] { 10, 5, 3, 2, 1 };
            // Same search as GetImageResized with a 50 px width floor. The result is not written
            // to disk.
            int i = 0;
            do
            {
                bitmap = DecodeBitmap(selectedImage, sampleSizes[i]);
                i++;
            }
            while (bitmap.Width < 50 && i < sampleSizes.Length);

            int rotation = GetRotation(selectedImage, true);
            bitmap = Rotate(bitmap, rotation);
            return bitmap;
        }

        /// <summary>
        /// Returns null when the Uri cannot be opened as a descriptor. A stream the decoder cannot
        /// read also yields null.
        /// </summary>
        private static Bitmap DecodeBitmap(Uri theUri, int sampleSize)
        {
            // Decode image size
            BitmapFactory.Options bmpOptions = new BitmapFactory.Options()
            {
                InSampleSize = sampleSize,
            };

            AssetFileDescriptor fileDescriptor = null;
            try
            {
                fileDescriptor = GetInstance().ContentResolver.OpenAssetFileDescriptor(theUri, "r");
            }
            catch (Java.IO.FileNotFoundException ex)
            {
                UtilityDroid.WriteLogD(nameof(DecodeBitmap), ex.Message);
            }
            if (fileDescriptor == null)
            {
                return null;
            }
            Bitmap actuallyUsableBitmap = BitmapFactory.DecodeFileDescriptor(
                      fileDescriptor.FileDescriptor, null, bmpOptions);

            return actuallyUsableBitmap;
        }



        private static int GetRotation(Uri imageUri, bool isCamera)
        {
            int rotation;
            if (isCamera)
            {
                rotation = GetRotationFromCamera(imageUri);
            }
            else
            {
                rotation = GetRotationFromCamera(imageUri);
            }

            return rotation;
        }


        /// <summary>
        /// Maps the EXIF orientation to clockwise degrees: 6 gives 90, 3 gives 180 and 8 gives 270.
        /// A missing tag reads as 1. Mirrored or unknown values and any read error give 0. The
        /// Uri's Path is read as a file path.
        /// </summary>
        private static int GetRotationFromCamera(Uri imageFile)
        {
            int rotate = 0;
            try
            {
                ExifInterface exif = new ExifInterface(imageFile.Path);
                int orientation = exif.GetAttributeInt(ExifInterface.TagOrientation, 1);
                switch (orientation)
                {
                    case 6:
                        rotate = 90;
                        break;
                    case 3:
                        rotate = 180;
                        break;
                    case 8:
                        rotate = 270;
                        break;
                }
            }
            catch (Exception ex)
            {
                UtilityDroid.WriteLogD(nameof(GetRotationFromCamera), ex.Message);
            }

            return rotate;
        }

        /// <summary>
        /// Rotation 0 returns the same instance. Any other value returns a new, filtered bitmap.
        /// </summary>
        private static Bitmap Rotate(Bitmap bm, int rotation)
        {
            if (rotation != 0)
            {
                Matrix matrix = new Matrix();
                matrix.PostRotate(rotation);
                Bitmap bmOut = Bitmap.CreateBitmap(bm, 0, 0, bm.Width, bm.Height, matrix, true);
                return bmOut;
            }
            return bm;
        }

        public static void Save(string filePath, Bitmap bitmap)
        {
            // FileMode.Create overwrites an existing file.
            FileStream stream = new FileStream(filePath, FileMode.Create);

            // Always writes PNG whatever the file extension. PNG is lossless, so the quality value
            // 100 has no effect.
            bitmap.Compress(Bitmap.CompressFormat.Png, 100, stream);
            stream.Close();
        }
    }
}
