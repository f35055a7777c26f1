#region --- Using Directives ---

using System.Drawing;
using System.IO;

using Android.Content.Res;
using Android.Graphics;
using Android.Content;

#endregion

namespace WelteLin
{
    /// <summary>
    /// Loads textures and prefilled buffers of pixels.
    /// </summary>
    public class TextureLoader
    {
        #region LoadTexture

        /// <summary>
        /// Loads a texture from an asset file.
        /// </summary>
        /// <param name="ctx">The context whose assets hold the texture file.</param>
        /// <param name="texname">Name of the texture file in the assets.</param>
        /// <param name="width">
        /// The width of the loaded texture buffer (as an out parameter).
        /// </param>
        /// <param name="height">
        /// The height of the loaded texture buffer (as an out parameter).
        /// </param>
        /// <returns>
        /// An int buffer containing the texture; each int is a pixel.
        /// </returns>
        public static int[] LoadTexture(Context ctx, string texname, out int width, out int height)
        {
            return GetTextureFromBitmapResource(ctx, texname, out width, out height);
        }

        #endregion

        #region GetTextureFromBitmapResource

        /// <summary>
        /// This method is called by the one above
        /// </summary>
        private static int[] GetTextureFromBitmapResource(Context context, string texname, out int width, out int height)
        {
            using (Bitmap bmp = BitmapFromAsset(context, texname))
            {
                width = bmp.Width;
                height = bmp.Height;
                int[] pixels = new int[width * height];
                // A negative stride with offset pixels.Length - width stores the bitmap's top row
                // last. This flips the image to GL's bottom-left origin.
                bmp.GetPixels(pixels, pixels.Length - width, -width, 0, 0, width, height);
                return pixels;
            }
        }

        #endregion


        /// <summary>
        /// The returned bitmap belongs to the caller, who must dispose of it.
        /// </summary>
        public static Bitmap BitmapFromAsset(Context context, string asset)
        {
            Bitmap image;

            using (Stream stream = context.Assets.Open(asset))
            {
                // Returns null if the stream cannot be decoded, and the caller above does not
                // check for that.
                image = Android.Graphics.BitmapFactory.DecodeStream(stream);

                stream.Close();
            }

            return image;
        }
    }
}
