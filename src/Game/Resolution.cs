/*
 * Design resolution in pixels; GameCamera divides the screen width by DesignWidth.
 */
namespace Game
{
    public class Resolution
    {
        public const float DesignWidth = 720f;
        public const float DesignHeight = 1280f;
    }
}
