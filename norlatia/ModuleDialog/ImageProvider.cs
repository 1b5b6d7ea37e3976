/*
 * Supplies a module image by integer ID and tells whether a custom image exists.
 */
using System.Drawing;

namespace ModuleDialog
{
    public interface ImageProvider
    {
        Image GetModuleImage(int id);
        bool HasCustomImage { get; }

    }
}
