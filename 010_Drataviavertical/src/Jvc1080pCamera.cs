namespace Dratavia.vertical
{
    /// <summary>
    /// This is Jvc specialization for 1080p cameras.
    /// </summary>
    public class Jvc1080pCamera : JvcCamera2
    {
        /// <summary>Default Iris offset for P10 Camera (fairly consistant)</summary>
        public override int DefaultIris { get { return 0xC3; } }

        /// <summary>Default Focus offset for HD720p Camera (may not be as consistant across the co)</summary>
        public override int DefaultFocus { get { return 0x0177; } }

        /// <summary>Constructor.</summary>
        public Jvc1080pCamera(VsxApi a, int camNum) : base (a, camNum) {}
        
        /// <summary>
        /// For the P1 camera, you only need to change the video mode if you are switching between NTSC and PAL. Otherwise it causes
        /// the camera to lose all its presets.
        /// </summary>
        protected override void RestoreVideoOutputMode()
        {
            // NOTE - shouldn't ever get this far if VideoOutputModeSaved == ERROR...
            if(this.videoOutputModeSaved == ERROR)
                return;
            // Get the video mode of the Codec currently.
            int curMode;
            // The mode is only rewritten when it moves between NTSC and PAL, or when the current
            // mode is 10 or 26, since those two values never take the same-standard early returns
            // below. Each rewrite then blocks the calling thread for five seconds, so an unchanged
            // or same-standard mode returns at once and keeps the camera's presets.
            curMode = GetVideoOutputMode();
            // If it's already what we want, we're done!
            if(curMode == this.videoOutputModeSaved)
                return;
            // If neither current nor saved mode are PAL, we don't need to change anything.
            if(IsVideoOutputModeNTSC(curMode) && IsVideoOutputModeNTSC(this.videoOutputModeSaved) && curMode != 10)
                return;
            // Likewise, if both are PAL, we don't need to change anything.
            if(IsVideoOutputModePAL(curMode) && IsVideoOutputModePAL(this.videoOutputModeSaved) && curMode != 26)
                return;
            // Otherwise, we need to change it anyway.
            SetVideoOutputMode(this.videoOutputModeSaved);
            // Wait 5 seconds for the change to take place.
            System.Threading.Thread.Sleep(5000);
        }

    }
}
