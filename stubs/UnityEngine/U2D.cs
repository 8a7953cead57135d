// Stand-in for the Unity engine (UnityEngine.U2D): the pixel-perfect camera holds its settings.
namespace UnityEngine.U2D
{
    public class PixelPerfectCamera : Behaviour
    {
        public int assetsPPU = 100;
        public int refResolutionX = 320;
        public int refResolutionY = 180;
        public bool upscaleRT;
        public bool pixelSnapping;
        public bool cropFrameX;
        public bool cropFrameY;
        public bool stretchFill;
    }
}
