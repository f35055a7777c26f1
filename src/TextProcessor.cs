namespace WelteLin
{
    /// <summary>
    /// This class is part of the ValdeNo text rendering engine. 
    /// Use the TextToTriangles method to convert a string into Vertex and Texcoordinate arrays
    /// that can then be passed to OpenGL.
    /// </summary>
    public class TextProcessor
    {
        /// <summary>
        /// Use this method to convert a string into vertices and texcoordinates that can then be
        /// passed to OpenGL.
        /// </summary>
        /// <param name="txt">The text string to process.</param>
        /// <param name="ff">The font file.</param>
        /// <param name="v">Output vertices.</param>
        /// <param name="t">Output texcoordinates.</param>
        public static void TextToTriangles(string txt, FontFile ff, out float[] v, out float[] t)
        {
            // Twelve floats per character: two triangles of three (x, y) vertices. A space writes
            // nothing, so the arrays are cut to the glyphs written.
            float[] tex_coords = new float[txt.Length * 12];
            float[] vertices = new float[txt.Length * 12];
            int counter = 0;
            int offs_x = 0;

            for (int i = 0; i < txt.Length; i++)
            {
                string letter = txt.Substring(i, 1);
                // '#' is drawn with the 'n' glyph.
                if (letter == "#") letter = "n";
                // A character missing from the font's table is not handled here.
                FontChar ch = (FontChar)ff.Characters[letter];

                float tex_width = ff.Common.ScaleW;

                // A space moves forward by the width of 'e' and adds no triangles.
                if (letter == " ")
                {
                    FontChar eChar = (FontChar)ff.Characters["e"];
                    offs_x += eChar.Width;
                    continue;
                }

                vertices[counter++] = offs_x + ch.XOffset;
                vertices[counter++] = ch.YOffset;
                vertices[counter++] = offs_x + ch.XOffset + ch.Width;
                vertices[counter++] = ch.YOffset;
                vertices[counter++] = offs_x + ch.XOffset;
                vertices[counter++] = ch.Height + ch.YOffset;

                vertices[counter++] = offs_x + ch.XOffset;
                vertices[counter++] = ch.Height + ch.YOffset;
                vertices[counter++] = offs_x + ch.XOffset + ch.Width;
                vertices[counter++] = ch.YOffset;
                vertices[counter++] = ch.XOffset + offs_x + ch.Width;
                vertices[counter++] = ch.Height + ch.YOffset;

                offs_x += ch.XAdvance;

                // Rewinds to the same slot so the texture coordinates line up with these vertices.
                counter -= 12;

                // Y is divided by ScaleW as well, so this assumes a square texture.
                float temp_x = ch.X / tex_width;
                float temp_y = ch.Y / tex_width;
                float temp_x2 = temp_x + ch.Width / tex_width;
                float temp_y2 = temp_y + ch.Height / tex_width;

                // Flips v because the texture rows were loaded bottom-up. For example, y 0.25 with
                // height 0.125 gives v from 0.625 to 0.75.
                float swap = 1.0f - temp_y; temp_y = 1.0f - temp_y2; temp_y2 = swap;

                tex_coords[counter++] = temp_x;
                tex_coords[counter++] = temp_y;
                tex_coords[counter++] = temp_x2;
                tex_coords[counter++] = temp_y;
                tex_coords[counter++] = temp_x;
                tex_coords[counter++] = temp_y2;

                tex_coords[counter++] = temp_x;
                tex_coords[counter++] = temp_y2;
                tex_coords[counter++] = temp_x2;
                tex_coords[counter++] = temp_y;
                tex_coords[counter++] = temp_x2;
                tex_coords[counter++] = temp_y2;
            }
            System.Array.Resize(ref vertices, counter);
            System.Array.Resize(ref tex_coords, counter);
            
            v = vertices;
            t = tex_coords;
        }
    }
}
