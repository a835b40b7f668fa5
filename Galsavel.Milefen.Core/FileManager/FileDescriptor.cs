namespace Galsavel.Milefen.Core.FileManager
{
    /// <summary>
    /// A file handed to a Milefen service
    /// </summary>
    public class FileDescriptor
    {
    }
}
