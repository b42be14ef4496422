namespace UGUI
{
    /// <summary>
    /// 界面纵深数据
    /// </summary>
    public class UIZData
    {
        /// <summary>
        /// The range starts empty, so the first depth compared sets both ends.
        /// </summary>
        public float min = float.PositiveInfinity;
        public float max = float.NegativeInfinity;

        /// <summary>
        /// Thickness of the page, max - min, set by CalZ.
        /// </summary>
        public float z;

        public void CompareDepth(float depth)
        {
            if (depth < min)
                min = depth;
            if (depth > max)
                max = depth;
        }

        public void CalZ()
        {
            z = max - min;
        }
    }
}
