using System;
using System.Collections.Generic;
using System.IO;

namespace EAPCADCommonHelper
{
    /// <summary>
    /// Finds the configuration folders and files that the library uses, starting beside its assembly.
    /// </summary>
    internal class EAPCADPathHelper
    {
        private string m_assemblyFolder = Path.GetDirectoryName(typeof(EAPCADPathHelper).Assembly.Location);

        public string GetCADCfgPath(string _cadName)
        {
            return Path.Combine(m_assemblyFolder, "Cfg", _cadName);
        }
        /// <summary>
        /// The file beside the assembly, else in a folder on PATH; a full path is taken as it is;
        /// "" when it is found nowhere.
        /// </summary>
        public string GetFilePathFromEnv(string _fileName)
        {
            List<string> _folders = new List<string> { m_assemblyFolder };
            _folders.AddRange((Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator));
            foreach (string _folder in _folders)
            {
                string _path = Path.Combine(_folder, _fileName);
                if (File.Exists(_path))
                {
                    return _path;
                }
            }
            return "";
        }
    }
}
