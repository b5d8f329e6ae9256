/*
 * Zoom actions: back to the default scale, in, or out.
 */
namespace TalnoNor.Controls
{
    public enum ZoomType
    {
        Default,
        Plus,
        Minus
    }
}
