using System.Collections.Generic;

using OpenTK;
using OpenTK.Graphics.ES11;
using System.Drawing;
using Android.Content;
using System.IO;

namespace WelteLin
{
    /// <summary>
    /// Wraps one bitmap font and its texture and draws strings as textured triangles. Callers
    /// bracket every draw with PrepareText() and EndText().
    /// </summary>
    public class RenderText
    {
        private FontFile font;
        private int tex_id = -1;

        private List<StaticText> texts = new List<StaticText>();
        
        /// <summary>
        /// Loads the font description from the assets, then uploads the texture of its first page.
        /// Needs a current GL context, since it creates a texture.
        /// </summary>
        public RenderText(Context ctx, string filename)
        {
            Stream fontFile = ctx.Assets.Open(filename);
            font = FontLoader.Load(fontFile);

            int width, height;
            // Only page 0 of the font is used, so every glyph must lie on that one texture image.
            int[] texPixels = TextureLoader.LoadTexture(ctx, font.Pages[0].File, out width, out height);
            PrepareTexture(texPixels, width, height);
        }

        /// <summary>
        /// Uploads the pixels as an RGBA texture with linear filtering and edge clamping, then
        /// leaves texturing disabled so later drawing is not affected.
        /// </summary>
        private void PrepareTexture(int[] pixels, int w, int h)
        {
            GL.Enable(All.Texture2D);

            // tex_id starts at -1 and is replaced with the name that GL generates here.
            GL.GenTextures(1, ref tex_id);
            GL.BindTexture(All.Texture2D, tex_id);

            GL.TexParameterx(All.Texture2D, All.TextureMagFilter, (int)All.Linear);
            GL.TexParameterx(All.Texture2D, All.TextureMinFilter, (int)All.Linear);
            GL.TexParameterx(All.Texture2D, All.TextureWrapS, (int)All.ClampToEdge);
            GL.TexParameterx(All.Texture2D, All.TextureWrapT, (int)All.ClampToEdge);

            // Each int is passed to GL as four RGBA bytes.
            GL.TexImage2D(All.Texture2D, 0, (int)All.Rgba, w, h, 0, All.Rgba, All.UnsignedByte, pixels);
            GL.Disable(All.Texture2D);
        }
        /// <summary>
        /// Sets up alpha blending and a pixel-sized orthographic projection with (0,0) at the
        /// bottom left. The projection matrix is pushed here and popped in EndText(), so every call
        /// must be paired with EndText().
        /// </summary>
        public void PrepareText(float w, float h)
        {
            GL.Enable(All.Texture2D);
            GL.Enable(All.Blend);
            GL.BlendFunc(All.SrcAlpha, All.OneMinusSrcAlpha);

            // Depth testing is turned off so text is not hidden by the 3D scene drawn before it.
            GL.Disable(All.DepthTest);

            GL.BindTexture(All.Texture2D, tex_id);

            GL.MatrixMode(All.Projection);
            GL.PushMatrix();
            GL.LoadIdentity();
            GL.Ortho(0, w, 0, h, -1, 1);
            // Leaves the modelview matrix current, because the draw methods push and pop on it.
            GL.MatrixMode(All.Modelview);
        }
        /// <summary>
        /// This function adds a static string to the list texts. This is the recommended method
        /// for rendering text when outputting just a few snippets. PrepareText() and EndText() must still
        /// enclose the call to this function.
        /// </summary>
        /// <param name="txt">The text to draw.</param>
        /// <param name="R">The red component of the color as a byte.</param>
        /// <param name="G">The green component of the color as a byte.</param>
        /// <param name="B">The blue component of the color as a byte.</param>
        /// <param name="A">The alpha (transparency) component of the color as a byte.></param>
        /// <param name="x">The x coordinate of the bottom left corner of the text.</param>
        /// <param name="y">The y coordinate of the bottom left corner of the text.</param>
        /// <param name="scale">The scale value.</param>
        /// <returns>The index of the static text in the list.</returns>
        public int AddStaticText(string txt, byte R, byte G, byte B, byte A, float x, float y, float scale)
        {
            // The text is turned into triangles once, here, so later draws reuse the stored
            // arrays.
            StaticText st = new StaticText(txt, R, G, B, A, x, y, scale, font);
            texts.Add(st);
            // The index stays valid only while nothing is removed from the list; this class never
            // removes entries.
            return texts.Count - 1;
        }
        /// <summary>
        /// This function draws all the static texts that have been added to the list texts.
        /// This can be called rapidly to draw many snippets due to the static nature of the text.
        /// </summary>
        public void DrawStaticText()
        {
            // Each entry disables the vertex and texcoord arrays after it draws, so a dynamic draw
            // after this call sets them again.
            foreach (StaticText st in this.texts)
            {
                st.Draw();
            }
        }
        /// <summary>
        /// This method can be used to determine the size of a string on the screen when the scale is applied.
        /// </summary>
        /// <param name="txt">The string to check.</param>
        /// <param name="scale">The scale we are using.</param>
        /// <returns>A SizeF object which contains the width and height of the string.</returns>
        public SizeF GetStringSize(string txt, float scale)
        {
            float[] v, t;
            SizeF res = new SizeF();
            TextProcessor.TextToTriangles(txt, this.font, out v, out t);
            // Subtracts the first glyph's lower-right x (v[2]) and y (v[3]) from the last vertex,
            // the upper-right corner of the last drawn glyph.
            res.Width = (v[v.Length - 2] - v[2]) * scale;
            res.Height = (v[v.Length - 1] - v[3]) * scale;
            return res;
        }
        /// <summary>
        /// Takes the largest x and y over all vertices, so glyphs that reach beyond the last one
        /// are counted too.
        /// </summary>
        public SizeF GetStringSize2(string txt, float scale)
        {
            float[] v, t;
            SizeF res = new SizeF();
            TextProcessor.TextToTriangles(txt, this.font, out v, out t);

            // Starting at -1 means that, when every vertex is at x below -1, the width is measured
            // from -1.
            float maxX = -1;
            // Stops before the last x so that only x values are read: i runs over the even
            // indices.
            for (int i = 0; i < v.Length - 2; i += 2)
            {
                if (v[i] > maxX)
                {
                    maxX = v[i];
                }
            }
            res.Width = (maxX - v[2]) * scale;

            float maxY = -1;
            // Odd indices hold y values.
            for (int i = 1; i < v.Length; i += 2)
            {
                if (v[i] > maxY)
                {
                    maxY = v[i];
                }
            }
            res.Height = (maxY - v[3]) * scale;
            return res;
        }
        /// <summary>
        /// This method draws a text snippet on a colored background. This method should only be
        /// used sparingly, as it will require a new text processing for each call, and therefore
        /// it is inefficient to do this with many different snippets.
        /// 
        /// PrepareText() and EndText() still need to enclose the calls to this method.
        /// </summary>
        /// <param name="txt">The string to draw.</param>
        /// <param name="bR">Red component of background color.</param>
        /// <param name="bG">Green component of background color.</param>
        /// <param name="bB">Blue component of background color.</param>
        /// <param name="bA">Alpha component of background color.</param>
        /// <param name="R">Red component of font color.</param>
        /// <param name="G">Green component of font color.</param>
        /// <param name="B">Blue component of font color.</param>
        /// <param name="A">Alpha component of font color.</param>
        /// <param name="x">x coordinate of text.</param>
        /// <param name="y">y coordinate of text.</param>
        /// <param name="scale">Scale value.</param>
        public void DrawDynamicText(string txt, byte bR, byte bG, byte bB, byte bA, byte R, byte G, byte B, byte A, float x, float y, float scale)
        {
            float[] v, t;
            // Four corners, (x, y) pairs, for one quad behind the text.
            float[] bg_v = new float[8];
            TextProcessor.TextToTriangles(txt, this.font, out v, out t);
            // First glyph's bottom-left and top-left corners.
            bg_v[0] = v[0];
            bg_v[1] = v[1];
            bg_v[2] = v[4];
            bg_v[3] = v[5];

            // Last two vertices: the bottom-right and top-right corners of the last glyph. As a
            // triangle strip, the four points cover the span from the first glyph to the last.
            bg_v[4] = v[v.Length - 4];
            bg_v[5] = v[v.Length - 3];
            bg_v[6] = v[v.Length - 2];
            bg_v[7] = v[v.Length - 1];

            GL.MatrixMode(All.Modelview);
            GL.PushMatrix();

            GL.Translate(x, y, 0);
            GL.Scale(scale, scale, scale);
            // Texturing is turned off so the background is filled with a plain colour.
            GL.Disable(All.Texture2D);
            GL.Color4(bR, bG, bB, bA);
            GL.VertexPointer(2, All.Float, 0, bg_v);
            GL.EnableClientState(All.VertexArray);
            GL.DrawArrays(All.TriangleStrip, 0, 4);

            // Texturing is turned back on so the glyphs after this line are sampled from the font
            // texture.
            GL.Enable(All.Texture2D);
            GL.Color4(R, G, B, A);
            GL.TexCoordPointer(2, All.Float, 0, t);
            GL.EnableClientState(All.TextureCoordArray);

            GL.VertexPointer(2, All.Float, 0, v);
            GL.EnableClientState(All.VertexArray);
            // Draws one vertex per (x, y) pair.
            GL.DrawArrays(All.Triangles, 0, v.Length / 2);
            GL.PopMatrix();
        }
        /// <summary>
        /// This method draws a text snippet where a single color is applied. 
        /// PrepareText() and EndText() still need to enclose the calls to this method.
        /// </summary>
        /// <param name="txt">The string to draw.</param>
        /// <param name="R">The red component of the color as a byte.</param>
        /// <param name="G">The green component of the color as a byte.</param>
        /// <param name="B">The blue component of the color as a byte.</param>
        /// <param name="A">The alpha component of the color as a byte.</param>
        /// <param name="x">X coordinate of text.</param>
        /// <param name="y">Y coordinate of text.</param>
        /// <param name="scale">Scale value.</param>
        public void DrawDynamicText(string txt, byte R, byte G, byte B, byte A, float x, float y, float scale)
        {
            float[] v, t;
            TextProcessor.TextToTriangles(txt, this.font, out v, out t);

            GL.MatrixMode(All.Modelview);
            GL.PushMatrix();

            GL.Translate(x, y, 0);
            GL.Scale(scale, scale, scale);
            GL.Color4(R, G, B, A);
            GL.TexCoordPointer(2, All.Float, 0, t);
            GL.EnableClientState(All.TextureCoordArray);

            GL.VertexPointer(2, All.Float, 0, v);
            GL.EnableClientState(All.VertexArray);
            GL.DrawArrays(All.Triangles, 0, v.Length / 2);
            GL.PopMatrix();
        }
        /// <summary>
        /// This method ends text rendering. This should be called after all text is rendered.
        /// </summary>
        public void EndText()
        {
            // Undoes the state set in PrepareText() and pops the projection that it pushed.
            GL.Disable(All.Texture2D);
            GL.Disable(All.Blend);
            GL.DisableClientState(All.TextureCoordArray);
            GL.DisableClientState(All.VertexArray);
            GL.MatrixMode(All.Projection);
            GL.PopMatrix();
            GL.MatrixMode(All.Modelview);
        }
    }
}
