namespace ZallaRen.MovieMaker
{
    using System;
    using System.Diagnostics.CodeAnalysis;


    /// <summary>
    /// Container for all frame information based of the speed.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Reviewed.")]
    public readonly struct FrameInfo : IEquatable<FrameInfo>
    {
        private readonly int _index;
        private readonly int _frameCount;
        private readonly int _frameRate;
        private readonly TimeSpan _time;
        private readonly TimeSpan _duration;


        /// <summary>
        /// Initializes a new instance of the <see cref="FrameInfo" /> struct.
        /// </summary>
        /// <param name="index">Index of the current frame.</param>
        /// <param name="frameCount">Total amount of available frames.</param>
        /// <param name="frameRate">Total available frame rate.</param>
        /// <param name="duration">Duration of the calculated frame by time.</param>
        public FrameInfo(int index, int frameCount, int frameRate, TimeSpan duration)
        {
            // All fields must be assigned before IsEmpty is read, because reading a property of
            // this struct inside its constructor needs every field definitely assigned.
            _time = default;

            _index = index;
            _frameCount = frameCount;
            _frameRate = frameRate;
            _duration = duration;

            /*
             * IMPORTANT NOTE:
             * The media clock assumes that each frame X (zero-based) begins at the time at t = X / (rate - 1).
             * Please make sure this value is considered at all times, otherwise there may be a precision issue with the displayed frame.
             */
            if (IsEmpty)
            {
                // An empty frame gets the largest time. A default(FrameInfo) is also IsEmpty but
                // keeps a zero time, so it does not compare equal to Empty.
                _time = TimeSpan.MaxValue;
                return;
            }

            // Frame X starts at X / (rate - 1) seconds, so with rate 25, frame 12 starts at 0.5 s
            // and frame 24 at 1 s. The time is derived here and never taken from the caller.
            _time = TimeSpan.FromSeconds((double)index / (frameRate - 1));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameInfo" /> struct.
        /// </summary>
        /// <param name="time">Offset of time that has passed.</param>
        /// <param name="duration">Duration of the calculated frame by time.</param>
        public FrameInfo(TimeSpan time, TimeSpan duration)
        {
            // Index -1 marks a frame built from time alone, and ToString uses it to leave out the
            // frame fields. The rate of int.MaxValue keeps IsEmpty false.
            _index = -1;
            _frameCount = int.MaxValue;
            _frameRate = int.MaxValue;
            _duration = duration;
            _time = time;
        }


        /// <summary>Current index of the info</summary>
        public int Index => _index;
        /// <summary>Gets the total amount of frames.</summary>
        public int FrameCount => _frameCount;
        public int FrameRate => _frameRate;
        public TimeSpan Time => _time;
        public TimeSpan Duration => _duration;
        /// <summary>Empty instance.</summary>
        public static FrameInfo Empty => new FrameInfo(0, 0, 0, TimeSpan.Zero);

        /// <summary>
        /// Only a zero rate marks an empty frame; index and count are not checked.
        /// </summary>
        public bool IsEmpty => FrameRate == 0;
        public double TotalSeconds => Time.TotalSeconds;


        /// <summary>
        /// Represents the structure in <see cref="string"/>.
        /// </summary>
        /// <returns>The string of the current object.</returns>
        public override string ToString()
        {
            // Empty is checked first, so an empty frame never prints its time of
            // TimeSpan.MaxValue.
            if (IsEmpty)
                return "(FrameInfo) Is empty";

            if (Index == -1)
                return $"(FrameInfo) Time: {this.Time},Duration: {this.Duration}";

            return $"(FrameInfo) Time: {this.Time},Duration: {this.Duration}, Index: {this.Index}, FrameCount: {this.FrameCount}, FrameRate: {this.FrameRate}";
        }

        /// <summary>
        /// Checks if the current object is the same instance of the object to check.
        /// </summary>
        /// <param name="obj">The object to check.</param>
        /// <returns>True if the object is the same, false if not.</returns>
        public override bool Equals(object obj) =>
            (obj is FrameInfo byObject) && Equals(byObject);


        /// <summary>
        /// Checks if the current instance has the same data structure as the given.
        /// </summary>
        /// <param name="other">The other struct.</param>
        /// <returns>True if the struct has identical information, false if not.</returns>
        public bool Equals(FrameInfo other) =>
            Index == other.Index && FrameCount == other.FrameCount
            && FrameRate == other.FrameRate && Time.Equals(other.Time)
            && Duration.Equals(other.Duration);


        /// <summary>
        /// Struct equals operator.
        /// </summary>
        /// <param name="left">The left structure.</param>
        /// <param name="right">The right structure.</param>
        /// <returns>True if equal, false if not.</returns>
        public static bool operator ==(FrameInfo left, FrameInfo right) => left.Equals(right);

        /// <summary>
        /// Struct not equals operator.
        /// </summary>
        /// <param name="left">The left structure.</param>
        /// <param name="right">The right structure.</param>
        /// <returns>True if not equal, false if not.</returns>
        public static bool operator !=(FrameInfo left, FrameInfo right) => !left.Equals(right);

        /// <summary>
        /// Generate a unique hash based on the structure.
        /// </summary>
        [SuppressMessage("Style", "IDE0070:Use 'System.HashCode'", Justification = "Reviewed.")]
        public override int GetHashCode()
        {
            // Equal instances share every field and so give the same hash. The sum may overflow
            // and wrap in the default unchecked context.
            int hashCode = 27 * Index.GetHashCode();
            hashCode += FrameCount.GetHashCode();
            hashCode += FrameRate.GetHashCode();
            hashCode += Time.GetHashCode();
            hashCode += Duration.GetHashCode();
            return hashCode;
        }

    }
}
