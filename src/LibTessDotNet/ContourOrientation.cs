namespace LibTessDotNet
{
    /// <summary>
    /// ContourOrientation specifies which direction input contours have.
    /// </summary>
    public enum ContourOrientation
    {
        /// <summary>
        /// Use the orientation of the first input contour. (default).
        /// </summary>
        Original,

        /// <summary>
        /// Force the output to be Clockwise.
        /// </summary>
        Clockwise,

        /// <summary>
        /// Force the output to be Counter Clockwise.
        /// </summary>
        CounterClockwise,
    }
}
