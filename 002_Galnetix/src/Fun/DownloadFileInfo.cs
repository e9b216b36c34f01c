/*
 * Plain data record for one downloadable file: path, size and hash strings.
 */
namespace Fun
{
    public class DownloadFileInfo
    {
        public string path;
        public uint size;
        public string hash;
        public string hash_front;
    }
}
