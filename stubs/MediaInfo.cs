// Stands in for the MediaInfo library's .NET wrapper (MediaInfoLib.MediaInfo): it calls the native
// MediaInfo library (Debian's libmediainfo0v5; on Windows MediaInfo.dll) through its C API.
using System;
using System.Runtime.InteropServices;

namespace MediaInfoLib
{
    public class MediaInfo
    {
        // "MediaInfo" is mapped to libmediainfo.so.0 by Stubs.dll.config under Mono.
        const string Lib = "MediaInfo";
        [DllImport(Lib)] static extern IntPtr MediaInfoA_New();
        [DllImport(Lib)] static extern void MediaInfoA_Delete(IntPtr Handle);
        [DllImport(Lib)] static extern IntPtr MediaInfoA_Option(IntPtr Handle, string Option, string Value);
        [DllImport(Lib)] static extern UIntPtr MediaInfoA_Open(IntPtr Handle, string FileName);
        [DllImport(Lib)] static extern IntPtr MediaInfoA_Inform(IntPtr Handle, UIntPtr Reserved);
        [DllImport(Lib)] static extern IntPtr MediaInfoA_Get(IntPtr Handle, int StreamKind, UIntPtr StreamNumber, string Parameter, int KindOfInfo, int KindOfSearch);

        private readonly IntPtr _handle;

        public MediaInfo()
        {
            _handle = MediaInfoA_New();
            MediaInfoA_Option(_handle, "CharSet", "UTF-8");
        }

        ~MediaInfo() => MediaInfoA_Delete(_handle);

        /// <summary>1 when the file was opened and read, 0 otherwise.</summary>
        public int Open(string FileName) => (int)MediaInfoA_Open(_handle, FileName);

        public string Inform() => Marshal.PtrToStringAnsi(MediaInfoA_Inform(_handle, UIntPtr.Zero));

        /// <summary>The value of Parameter (e.g. "Width") of a stream, as text; empty when absent.</summary>
        public string Get(StreamKind StreamKind, int StreamNumber, string Parameter) =>
            // Kind of info 1 is the text value, kind of search 0 the parameter's name.
            Marshal.PtrToStringAnsi(MediaInfoA_Get(_handle, (int)StreamKind, (UIntPtr)StreamNumber, Parameter, 1, 0));
    }

    public enum InfoFileOptions
    {
        FileOption_Nothing = 0x00000000,
        FileOption_NoRecursive = 0x00000001,
        FileOption_CloseAll = 0x00000002,
        FileOption_Max = 0x00000004
    }
    public enum StreamKind
    {
        /// <summary>
        /// Members are numbered from 0 in declaration order, General being 0.
        /// </summary>
        General,
        Video,
        Audio,
        Text,
        Chapters,
        Image,
        Menu,
    }

    public enum InfoOptions
    {
        ShowInInform,
        Support,
        ShowInSupported,
        TypeOfValue
    }
   
}
