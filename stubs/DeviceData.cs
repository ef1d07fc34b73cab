// Stand-in for the host's device layer, which can't be had: a device is a folder on the PC that holds its files.
using System.IO;

namespace was.mobiledevice.devicedata
{
    public enum EFeatureType
    {
        VoiceMemosDb2,
        VoiceMemosDb,
        VoiceMemosDbLegacy,
        VoiceMemos
    }

    public class DeviceData
    {
        private readonly string folder;

        public DeviceData(string folder)
        {
            this.folder = folder;
        }

        /// <summary>
        /// The path of the feature's file in the folder, named after the type (VoiceMemosDb2.db and so
        /// on), or null when there is none.
        /// </summary>
        public string GetFilesByFeatureType(EFeatureType featureType)
        {
            string path = Path.Combine(folder, featureType + ".db");
            return File.Exists(path) ? path : null;
        }

        /// <summary>
        /// Copies the folder's file domain/relativePath to a new temporary file and gives its path, or
        /// null when there is no such file. The caller deletes the copy.
        /// </summary>
        public string GetFileByRelativePath(string relativePath, string domain)
        {
            string source = Path.Combine(folder, domain, relativePath);
            if (!File.Exists(source))
            {
                return null;
            }

            string copy = Path.GetTempFileName();
            File.Copy(source, copy, true);
            return copy;
        }
    }
}
