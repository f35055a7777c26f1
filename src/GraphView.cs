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

        public OGLChartingMMSlidingWindow MemManager { get; set; }

        public string Name { get; set; }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="WelteLin.GraphView"/> class.
        /// </summary>
        /// <param name="assets">Asset manager</param>
        /// <param name="output">OGL animation output</param>
        /// <param name="vmin">Axis minimum</param>
        /// <param name="vmax">Axis maximum</param>
        /// <param name="parameters">List of charted parameters</param>
        /// <param name="vertexcount">Sliding window size</param>
        /// <param name="label">Graph name</param>
        public GraphView(AssetManager assets, OGLCharting output, float vmin,
            float vmax, List<GraphParameter> parameters, int vertexcount, string label)
        {
            _assets = assets;
            Output = output;
            Name = label;
        }

        /// <summary>
        /// Parameters must be set before this call; the window is fixed at 200 points per block
        /// with one series per parameter. The chart is reset with the parameters and its render
        /// loop started.
        /// </summary>
        public void Start(float vmax)
        {
            MemManager = new OGLChartingMMSlidingWindow(Parameters.Count, 200, -1, Name);
            Output.MemoryManager = MemManager;
            Output.Reset(Parameters);
            Output.Run();
        }

		/// <summary>
		/// Requires Start to have run; fits the axis to the minimum and maximum held in the window.
		/// </summary>
		public void UpdateAxis()
		{
			Output.UpdateValueAxis(true);
		}       
    }
}
