using System.IO;
using System.Net;
using TheMovieDBV3;

namespace GarmeVia
{
    /// <summary>
    /// A TMDb poster: a small preview for choosing, and the full image kept in the images folder.
    /// </summary>
    public class FenrobexWebImage
    {
        public FenrobexWebImage(string FilePath)
        {
            this.FilePath = FilePath;
        }

        /// <summary>TMDb's path of the image, e.g. "/abc.jpg".</summary>
        public string FilePath { get; }
        /// <summary>The downloaded preview, set by DownloadFiles.</summary>
        public string PreviewPath { get; private set; }
        /// <summary>The downloaded full image, set by DownloadOriginalFile.</summary>
        public string OriginalPath { get; private set; }

        /// <summary>Downloads the preview into the temporary folder.</summary>
        public void DownloadFiles() => PreviewPath = Download("w92", FenrobexFoldersEnum.TemporaryFolder.Value());

        /// <summary>Downloads the full image into the images folder.</summary>
        public void DownloadOriginalFile() => OriginalPath = Download("original", FenrobexFoldersEnum.ImagesFolder.Value());

        /// <summary>A new database record of the downloaded full image; its MovieCode is left for the caller.</summary>
        public FenroBexBasicFile GetFenroBexImageClass() => new FenroBexBasicFile
        {
            FilePath = OriginalPath,
            FileType = (int)FENROBEXFileTypes.Image,
            OriginalName = Path.GetFileNameWithoutExtension(OriginalPath),
            DiskID = TOOLS.GetDriveID(OriginalPath),
            Language = "",
        };

        private string Download(string Size, string Folder)
        {
            string target = Path.Combine(Folder, Size + "_" + Path.GetFileName(FilePath));
            // One already there is kept: it may be open, shown as the movie's cover.
            if (!File.Exists(target))
                using (WebClient client = new WebClient())
                    client.DownloadFile(TmdbMovie.ImageUrl + Size + FilePath, target);
            return target;
        }
    }
}
