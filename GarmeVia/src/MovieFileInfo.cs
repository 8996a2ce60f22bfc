/*
 * Reads technical details of a video file once, at construction, through the MediaInfo library and
 * keeps them as strings for display. Both constructors go through LoadData, which queries the
 * general stream and the first video and audio streams. The properties return these stored values.
 * Resolution and Duration are the only ones that combine or convert them when read.
 */
using System;
using MediaInfoLib;
using System.IO;

namespace GarmeVia
{
    public class MovieFileInfo
    {
        private string _VideoCodec;
        private string _AudioCodec;
        private string _framerate;
        private string _Format;
        private string _inform;
        private string _path;
        private string _witdh;
        private string _height;
        private string _strDuration;
        private string _size;
        private MediaInfo _mediaInfo;
        public MovieFileInfo(string FilePath)
        {
            LoadData(FilePath);
        }

        /// <summary>
        /// Reads the file again from the other instance's path instead of copying its fields.
        /// </summary>
        public MovieFileInfo(MovieFileInfo movieInfo)
        {
            LoadData(movieInfo.FileComplePath);
        }

        /// <summary>
        /// If the file does not exist, nothing is set and every string property stays null.
        /// Resolution then returns "x".
        /// </summary>
        private void LoadData(string FilePath)
        {
            if (File.Exists(FilePath))
            {
                _path = FilePath;

                _mediaInfo = new MediaInfo();
                _mediaInfo.Open(_path);

                // Index 0 selects the first video stream. The stored text is the format with its
                // info in brackets, so a format X with info Y gives X(Y).
                _VideoCodec = _mediaInfo.Get(StreamKind.Video, 0, "Format");
                _VideoCodec += "(" + _mediaInfo.Get(StreamKind.Video, 0, "Format/Info") + ")";

                _AudioCodec = _mediaInfo.Get(StreamKind.Audio, 0, "Format");
                _AudioCodec += "(" + _mediaInfo.Get(StreamKind.Audio, 0, "Format/Info") + ")";

                _inform = _mediaInfo.Inform();

                _framerate = _mediaInfo.Get(StreamKind.Video, 0, "FrameRate/String");
                _Format = _mediaInfo.Get(StreamKind.General, 0, "Format");
              
                // This is the raw millisecond text. Duration converts it each time it is read.
                _strDuration = _mediaInfo.Get(StreamKind.General, 0, "Duration");
                _size = _mediaInfo.Get(StreamKind.General, 0, "FileSize/String"); ;

                _witdh = _mediaInfo.Get(StreamKind.Video, 0, "Width");
                _height = _mediaInfo.Get(StreamKind.Video, 0, "Height");
            }
        }

        /// <summary>
        /// Returns the MediaInfo instance opened in LoadData, or null if the file was missing. This
        /// class never closes it, so callers can still query more fields.
        /// </summary>
        public MediaInfo MediaInfoClass
        {
            get
            {
                return _mediaInfo;
            }
        }

        public string FileComplePath
        {
            get
            {
                return _path;
            }
        }

        public string VideoCodec
        {
            get
            {
                return _VideoCodec;
            }
        }
        public string AudioCodec
        {
            get
            {
                return _AudioCodec;
            }
        }
        public string FrameRate
        {
            get
            {
                return _framerate;
            }
        }
        public string FileFormat
        {
            get
            {
                return _Format;
            }
        }

        public string Resolution
        {
            get
            {
                // Joins the raw width and height strings, so 1920 and 1080 give 1920x1080.
                return _witdh + "x" + _height;
            }
        }
        public string DurationMilliseconds
        {
            get
            {
                return _strDuration;
            }
        }
        public TimeSpan Duration
        {
            get
            {
                return TimeSpan.FromMilliseconds(Convert.ToDouble(_strDuration));
            }
        }
        public string FileSize
        {
            get
            {
                return _size;
            }
        }

        public string Inform
        {
            get
            {
                return _inform;
            }
        }

        public string Width
        {
            get
            {
                return _witdh;
            }
        }

        public string Height
        {
            get
            {
                return _height;
            }
        }
    }
}
