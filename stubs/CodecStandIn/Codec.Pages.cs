// Stand-in for the codec device: the web pages of the side tools (see Codec.cs).
using System;
using System.Net;

namespace CodecStandIn
{
    public partial class Codec
    {
        /// <summary>Pages anyone may fetch.</summary>
        private bool Public(string path)
        {
            return path == "";
        }

        private byte[] OtherPage(string path, HttpListenerRequest req, HttpListenerResponse rsp, byte[] body, ref string type)
        {
            return null;
        }

        private void LoadData(string file)
        {
        }
    }
}
