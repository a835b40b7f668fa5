namespace Galsavel.Milefen.Core
{
    /// <summary>
    /// A file handed to a Milefen service through blob storage
    /// </summary>
    public class BlobStorageFileHandler
    {
    }
}
