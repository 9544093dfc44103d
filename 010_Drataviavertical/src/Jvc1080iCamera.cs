namespace Dratavia.vertical
{
    /// <summary>
    /// This is Jvc specialization for 1080i cameras.
    /// </summary>
    public class Jvc1080iCamera : JvcCamera2
    {
        /// <summary>Default Iris offset for X30 Camera (fairly consistant)</summary>
        public override int DefaultIris { get { return 0xC3; } }

        /// <summary>Default Focus offset for HD1080i Camera (fairly consistant across the co)</summary>
        public override int DefaultFocus { get { return 0x01C2; } }

        /// <summary>Constructor.</summary>
        public Jvc1080iCamera(VsxApi a, int camNum) : base (a, camNum) {}

    }
}
