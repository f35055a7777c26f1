namespace WelteLin
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using Android.Content.Res;
    using Java.Text;
    using OpenTK;
    using OpenTK.Graphics.ES11;

    using Buffers = OpenTK.Graphics.ES11.All;

    /// <summary>
    /// One chart: its OpenGL output, the parameters it plots and the sliding window feeding it.
    /// </summary>
    public class GraphView
    {
        private AssetManager _assets;

        #region Public properties
        public List<GraphParameter> Parameters { get; set; }

        public OGLCharting Output { get; set; }

        public OGLChartingRenderer Renderer { get; set; }

        public OGLChartingMMSlidingWindow MemManager { get; set; }

        public string Name { get; set; }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="WelteLin.GraphView"/> class.
        /// </summary>
        /// <param name="asssets">Asset manager</param>
        /// <param name="output">OGL animation output</param>
        /// <param name="vmin">Axis minimum</param>
        /// <param name="vmax">Axis maximum</param>
        /// <param name="parameters">List of charted parameters</param>
        /// <param name="vertexcount">Sliding window size</param>
        /// <param name="label">Graph name</param>
        public GraphView(AssetManager asssets, OGLCharting output, float vmin,
            float vmax, List<GraphParameter> parameters, int vertexcount, string label)
        {
            _assets = asssets;
            Output = output;
            Name = label;
        }

        /// <summary>
        /// Parameters and Renderer must be set before this call; the window is fixed at 200 points
        /// with one series per parameter.
        /// </summary>
        public void Start(float vmax)
        {
            MemManager = new OGLChartingMMSlidingWindow(Output, 200, Parameters.Count);
            Output.MemManager = MemManager;
            // The vertical range starts at 0 to vmax until UpdateAxis replaces it with the data
            // history.
            Output.SetValues(0f, vmax);

            Output.SetRenderer(Renderer);
        }

		/// <summary>
		/// Requires Start to have run; fits the axis to the minimum and maximum held in the window.
		/// </summary>
		public void UpdateAxis()
		{
			Renderer.VerticalMin = MemManager.HistoryMin();
			Renderer.VerticalMax = MemManager.HistoryMax();
			Renderer.UpdatePositions();
		}       
    }
}
