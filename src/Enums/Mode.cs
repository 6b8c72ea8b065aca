/*
 * Two-valued mode selector; Normal, listed first, is the zero default.
 */
namespace Evlemex.OpenCoop.Enums
{
    public enum Mode
    {
       Normal,
       Substitute
    }
}
