namespace SRDebugger.Services
{
    /// <summary>
    /// Service providing profile information.
    /// </summary>
    public interface IProfilerService
    {
        /// <summary>
        /// Gets the average frame time used for FPS display.
        /// </summary>
        float AverageFrameTime { get; }

        /// <summary>
        /// Gets the frame time of the last frame.
        /// </summary>
        float LastFrameTime { get; }

        /// <summary>
        /// A ring buffer of recent frames, so the oldest samples are overwritten once it is full.
        /// </summary>
        CircularBuffer<ProfilerFrame> FrameBuffer { get; }
    }

    /// <summary>
    /// The timings for one frame: FrameTime is the total, and the other three fields break it into
    /// update, render and other time.
    /// </summary>
    public struct ProfilerFrame
    {
        public double FrameTime;
        public double UpdateTime;
        public double RenderTime;
        public double OtherTime;
    }
}
