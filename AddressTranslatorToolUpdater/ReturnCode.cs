/*
 * Result codes: zero and positive values report version outcomes, and negative values name a
 * failure kind.
 */
namespace AddressTranslatorToolUpdater {
   enum ReturnCode : int {
      NewVersionInstalled = 2,
      NewerVersion = 1,
      NoNewerVersion = 0,
      NoRegistryKey = -1,
      NoAssemblyVersion = -2,
      DownloadFailed = -3,
      BadVersionInfoFile = -4,
      InstallFailed = -5,
      UnknownError = -6,
   }
}
