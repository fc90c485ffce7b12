/*
 * Checks for and installs updates of the tool that sits next to this assembly. Construction
 * creates a private temp directory and downloads a comma-separated info file into it, giving a
 * class ID, an installer location and a version. It then reads the product version of the local
 * executable. Callers compare the two with CheckHasNewerVersion and may call InstallNewVersion,
 * which downloads the installer to the same directory and waits for it to exit. Disposing deletes
 * the directory and everything in it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;

namespace AddressTranslatorToolUpdater {

    class Updater : IDisposable {
        private const string ClassID = "AddressTranslatorTool";
        private const string URL = @"http://updates.vendor.example/software/version/AddressTranslatorTool.txt";

        private string remoteClassID;
        private string remoteLocation;
        private Version remoteVersion;
        private Version localVersion;

        string tempDir;
        bool isDisposed = false;

	private string getTemporaryDirectory()
        {
	    string tempDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(tempDirectory);
            return tempDirectory;
        }

        public Updater() {
            // The directory must exist before getRemoteInfo writes into it.
            tempDir = getTemporaryDirectory();
            getRemoteInfo();
            getLocalVersion();
        }

        public Version RemoteVersion {
            get {
                return remoteVersion;
            }
        }

        public Version LocalVersion {
            get {
                return localVersion;
            }
        }

        public bool CheckHasNewerVersion() {
            if( remoteVersion.Major > localVersion.Major ) return true;
            if( remoteVersion.Major == localVersion.Major ) {
               if( remoteVersion.Minor > localVersion.Minor ) return true;
               if( remoteVersion.Minor == localVersion.Minor ) {
                   if( remoteVersion.Build > localVersion.Build ) return true;
               }
            }
            return false;
        }

        public void InstallNewVersion() {
            if( CheckHasNewerVersion() ) {
                runInstaller();
            }
        }

        private void getLocalVersion() {

            // get our path
            string toolPath = Assembly.GetExecutingAssembly().Location;
            toolPath = Path.GetDirectoryName(toolPath);
            // The version read is that of the tool executable in the same folder, not this
            // assembly's.
            toolPath += @"\AddressTranslatorTool.exe";
            FileVersionInfo toolVersionInfo;
            try {
                toolVersionInfo = FileVersionInfo.GetVersionInfo(toolPath);
            } catch { throw new AssemblyVersionFailedException(toolPath); }
            // Built from product version parts, not file version parts.
            localVersion = new Version(toolVersionInfo.ProductMajorPart, toolVersionInfo.ProductMinorPart, toolVersionInfo.ProductBuildPart);
        }

        private void getRemoteInfo() {
            string tempFile;
            try {
                tempFile = Path.Combine(tempDir, "remoteInfo.txt");
                // download and read the version info file
                Downloader.DownloadFile(URL, tempFile,
                    "Checking Example Vendor servers for available updates.", "Software Updates");
            } catch {
                // Any failure, including the user closing the dialog early, becomes a
                // DownloadFailedException.
                throw new DownloadFailedException(URL);
            }
            string versionInfo = File.ReadAllText(tempFile);
            File.Delete(tempFile);

            // Expected form is "AddressTranslatorTool, installer location, 1.2.3"; fields after
            // the third are ignored.
            string[] splits = versionInfo.Split(',');
            if( splits.Length < 3 ) throw new InvalidVersionInfoFileException();

            remoteClassID = splits[0].Trim();
            // An info file naming a different class ID is rejected.
            if( remoteClassID != ClassID ) throw new InvalidVersionInfoFileException();
            remoteLocation = splits[1].Trim();
            try {
                // The version text must parse as two to four numeric parts, or the file counts as
                // invalid.
                remoteVersion = new Version(splits[2].Trim());
            } catch {
                throw new InvalidVersionInfoFileException();
            }
        }

        private void runInstaller() {
            // Keeping the remote file name keeps its extension, which the shell uses to open the
            // file when it is started below.
            string tempFile = Path.Combine(tempDir, Path.GetFileName(remoteLocation));
            try {
                Downloader.DownloadFile(remoteLocation, tempFile,
                    "Downloading latest software version.", "Download");
            } catch { throw new DownloadFailedException(remoteLocation); }
            Process p = new Process();
            p.StartInfo.FileName = tempFile;
            try
            {
                p.Start();
                // Blocks until the installer exits, so the temp directory is not deleted while the
                // installer is still using it.
                p.WaitForExit();
            }
            catch { throw new InstallFailedException(tempFile); }

        }

        public void Dispose() {
            Dispose(true);
	    GC.SuppressFinalize(this);
        }

        ~Updater() {
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                // Removes the downloaded files as well. This also runs from the finalizer when
                // Dispose was never called.
                Directory.Delete(tempDir, true);

                isDisposed = true;
            }
        }

    }
}
