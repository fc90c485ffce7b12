/*
 * Exception types for updater failures. Each carries the ReturnCode that names its failure kind,
 * and a message built from the file, URL or key involved.
 */
using System;

namespace AddressTranslatorToolUpdater {
   class UpdaterException : ApplicationException {
         /// <summary>
         /// Fixed at construction; the property below exposes it without a setter.
         /// </summary>
         private ReturnCode returnCode;
         public ReturnCode ReturnCode {
             get {
                 return returnCode;
             }
         }
         public UpdaterException(string msg, ReturnCode returnCode) : base(msg) {
            this.returnCode = returnCode;
        }
   }

   class RegistryKeyNotFoundException : UpdaterException {
       public RegistryKeyNotFoundException(string keyLoc)
           : base("Could not find Registry Key \"" + keyLoc + "\"", ReturnCode.NoRegistryKey) { }
   }
   class AssemblyVersionFailedException : UpdaterException {
       public AssemblyVersionFailedException(string fileLoc)
           : base("Failed to get Version information from file \"" + fileLoc + "\"", ReturnCode.NoAssemblyVersion) { }
   }
   class DownloadFailedException : UpdaterException {
       public DownloadFailedException(string url)
           : base ("Failed to download file from \"" + url + "\"", ReturnCode.DownloadFailed) { }
   }
   /// <summary>
   /// Carries no detail on which check failed: the field count, the class ID or the version text.
   /// </summary>
   class InvalidVersionInfoFileException : UpdaterException {
       public InvalidVersionInfoFileException()
           : base ("Version Info file was invalid.", ReturnCode.BadVersionInfoFile) { }
   }
   /// <summary>
   /// The installer path is the temp copy that failed to start or be waited on.
   /// </summary>
   class InstallFailedException : UpdaterException {
       public InstallFailedException(string installer)
           : base("Failed to install update using \"" + installer + "\"", ReturnCode.InstallFailed) { }
   }
}
