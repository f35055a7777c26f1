using OpenTK.Graphics;
using OpenTK.Graphics.ES11;

using System.Drawing;

namespace WelteLin
{
    /// <summary>
    /// This is a class designed to speed up drawing of text by pre-processing the text.
    /// 
    /// The way this class works is by processing the string passed to it, and then storing the
    /// properties required to draw the text rather than processing and passing it on the fly.
    /// This is particularly useful if all the values remain the same.
    /// For menu text that remains the same this is recommended.
    /// </summary>
    public class StaticText
    {
        /// <summary>
        /// The string contained in this StaticText snippet.
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// The color as an array of 4 bytes of this StaticText snippet.
        /// </summary>
        public byte[] Color { get; set; }
        /// <summary>
        /// The position, where [0] is x and [1] is y where the text is placed.
        /// </summary>
        public float[] Position { get; set; }
        /// <summary>
        /// Uniform scale, applied about the bottom-left position.
        /// </summary>
        public float Scale { get; set; }
        /// <summary>
        /// Glyph vertices in font pixel units, six vertices of (x, y) per character.
        /// </summary>
        public float[] Vertices { get; set; }
        /// <summary>
        /// Texture coordinates that match Vertices, pair for pair.
        /// </summary>
        public float[] TexCoords { get; set; }

        /// <summary>
        /// This constructor initializes this class. It processes the text into triangles and stores
        /// the resulting vertex and texture coordinate arrays.
        /// </summary>
        /// <param name="txt">The text we wish to process.</param>
        /// <param name="R">The color red component, as a value between 0 and 255.</param>
        /// <param name="G">The color green component, as a value between 0 and 255.</param>
        /// <param name="B">The color blue component, as a value between 0 and 255.</param>
        /// <param name="A">The color alpha/transparency component, as a value between 0 and 255.</param>
        /// <param name="x">The screen space x coordinate where the bottom left corner of the string 
        /// will begin. Note that 0,0 is at the bottom left, and increasing y moves upwards, while
        /// increasing x moves to the right. This is OpenGL, not DirectX.</param>
        /// <param name="y">The screen space y coordinate where the bottom left corner of the string
        /// will begin. Note that 0,0 is at the bottom left, and increasing y moves upwards, while
        /// increasing x moves to the right. This is OpenGL, not DirectX.</param>
        /// <param name="scale">The scale value we wish to apply.</param>
        /// <param name="ff">The font file.</param>
        public StaticText(string txt, byte R, byte G, byte B, byte A, float x, float y, float scale, FontFile ff)
        {
            this.Text = txt;
            this.Color = new byte[4];
            this.Color[0] = R;
            this.Color[1] = G;
            this.Color[2] = B;
            this.Color[3] = A;

            this.Position = new float[2];
            this.Position[0] = x;
            this.Position[1] = y;
            this.Scale = scale;

            float[] v, t;

            TextProcessor.TextToTriangles(txt, ff, out v, out t);
            // Copies are stored, so the arrays belong to this instance alone.
            this.Vertices = (float[])v.Clone();
            this.TexCoords = (float[])t.Clone();
        }
        /// <summary>
        /// This is the draw method. It should be called to draw the StaticText.
        /// </summary>
        public void Draw()
        {
            // Works on the current matrix mode, so the modelview matrix must be current, as
            // PrepareText() leaves it.
            GL.PushMatrix();

            GL.Translate(Position[0], Position[1], 0);
            GL.Scale(Scale, Scale, Scale);
            GL.Color4(Color[0], Color[1], Color[2], Color[3]);
            GL.TexCoordPointer(2, All.Float, 0, TexCoords);
            GL.EnableClientState(All.TextureCoordArray);

            GL.VertexPointer(2, All.Float, 0, Vertices);
            GL.EnableClientState(All.VertexArray);
            GL.DrawArrays(All.Triangles, 0, Vertices.Length / 2);

            // The arrays are disabled after each draw, so a later DrawArrays call cannot read
            // these arrays by accident.
            GL.DisableClientState(All.TextureCoordArray);
            GL.DisableClientState(All.VertexArray);

            GL.PopMatrix();
        }
    }
}
