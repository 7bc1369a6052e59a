namespace PriviZo.UILib
{
    /// <summary>
    /// The one-time startup call that the static constructors of ImageScanner, ImageViewer and
    /// ListViewSortHelper make; whichever of them is used first triggers it.
    /// </summary>
    internal static class PriviZo
    {
        internal static void Startup()
        {
        }
    }
}
