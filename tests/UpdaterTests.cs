/*
 * Each test builds a work tree in a fresh temporary directory: the updater and tool in app, a
 * settings home, and a served tree holding the setup program. Serve writes the version file and
 * starts the update-server script on a free loopback port. Run launches the updater under mono,
 * pointing HOME and http_proxy into that tree, collects its output, and can drive its dialogs
 * through xdotool. Run returns the signed exit code that the tests check.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

// Runs the built updater as its users do, against the update server stand-in (stubs/update-server.sh).
public class UpdaterTests : IDisposable
{
    static readonly string Built = AppDomain.CurrentDomain.BaseDirectory;
    /// <summary>
    /// Four levels up from the build output is the repository root that holds stubs.
    /// </summary>
    static readonly string Root = Path.GetFullPath(Path.Combine(Built, "../../../.."));

    readonly string work = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    readonly int port;
    Process server;

    public UpdaterTests()
    {
        Directory.CreateDirectory(Path.Combine(work, "app"));
        // Settings are written under this home, so LastCheckedDate and ShowErrorDialog never carry
        // over between tests.
        Directory.CreateDirectory(Path.Combine(work, "home"));
        Directory.CreateDirectory(Path.Combine(work, "served/software/version"));
        File.Copy(Path.Combine(Built, "AddressTranslatorToolUpdater.exe"), Path.Combine(work, "app/AddressTranslatorToolUpdater.exe"));
        File.Copy(Path.Combine(Built, "AddressTranslatorTool.exe"), Path.Combine(work, "app/AddressTranslatorTool.exe"));
        File.Copy(Path.Combine(Built, "AddressTranslatorToolSetup.exe"), Path.Combine(work, "served/software/AddressTranslatorToolSetup.exe"));
        // Binding to port 0 lets the system pick a free port, which is released for the server
        // script to take.
        TcpListener listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
    }

    public void Dispose()
    {
        StopServer();
        Directory.Delete(work, true);
    }

    void Serve(string version, string classID = "AddressTranslatorTool")
    {
        // The line holds a class ID, a download location and a version, separated by commas; the
        // tests change the class ID and version to reach the updater's error paths.
        File.WriteAllText(Path.Combine(work, "served/software/version/AddressTranslatorTool.txt"),
            classID + ", http://updates.vendor.example/software/AddressTranslatorToolSetup.exe, " + version);
        // Only the first call starts the server; later calls just rewrite the file it serves.
        if (server != null)
            return;
        server = Process.Start("bash", Path.Combine(Root, "stubs/update-server.sh") + " " + Path.Combine(work, "served") + " " + port);
        // The loop retries the connection every 100 ms; after about 100 failures, roughly 10
        // seconds, it rethrows.
        for (int tries = 0; ; ++tries)
        {
            try { new TcpClient("127.0.0.1", port).Close(); return; }
            catch (SocketException) { if (tries > 100) throw; Thread.Sleep(100); }
        }
    }

    void StopServer()
    {
        if (server == null)
            return;
        server.Kill();
        server.WaitForExit();
        server = null;
    }

    int Run(string arguments, out string output, string xdotool = null)
    {
        ProcessStartInfo info = new ProcessStartInfo("mono", Path.Combine(work, "app/AddressTranslatorToolUpdater.exe") + " " + arguments)
            { UseShellExecute = false, RedirectStandardOutput = true };
        info.EnvironmentVariables["HOME"] = Path.Combine(work, "home");
        // http_proxy sends the updater's HTTP requests to the local server, so the download
        // location's host never has to resolve.
        info.EnvironmentVariables["http_proxy"] = "http://127.0.0.1:" + port;
        info.EnvironmentVariables["LD_LIBRARY_PATH"] = Path.Combine(Root, "stubs/bin");
        // MONO_IOMAP=all lets Mono tolerate Windows-style path case and separators.
        info.EnvironmentVariables["MONO_IOMAP"] = "all";
        Process updater = Process.Start(info);
        // Reading asynchronously keeps a full output pipe from stalling the updater while the test
        // waits.
        Task<string> read = updater.StandardOutput.ReadToEndAsync();
        // xdotool runs alongside, and its search --sync waits for the dialog window to appear.
        Process driver = xdotool == null ? null : Process.Start("xdotool", xdotool);
        // A dialog nobody answers would block the updater, so it is killed after 60 seconds and
        // the assertion below explains why the test failed.
        bool exited = updater.WaitForExit(60000);
        if (!exited)
            updater.Kill();
        if (driver != null && !driver.WaitForExit(1000))
            driver.Kill();
        Assert.True(exited, "the updater did not finish: it waits for the user");
        Assert.True(driver == null || driver.ExitCode == 0, "xdotool did not find the window");
        output = read.Result;
        // Unix exit codes run from 0 to 255, so a return of -4 arrives as 252; the unchecked sbyte
        // cast turns it back into -4.
        return unchecked((sbyte)updater.ExitCode);
    }

    int Run(string arguments, string xdotool = null)
    {
        string output;
        return Run(arguments, out output, xdotool);
    }

    [Fact]
    public void AsksBeforeInstallingAndTellsWhenUpToDate()
    {
        Serve("1.3.0");
        string output;
        // Tab moves focus from Yes to No, so Return declines and the updater returns 0; in the
        // second run Return accepts, the install returns 2, and the setup program's line appears
        // in the output.
        Assert.Equal(0, Run("", out output, "search --sync --name \"Install Update[?]\" sleep 1 key --window %1 Tab Return"));
        Assert.Equal(2, Run("", out output, "search --sync --name \"Install Update[?]\" sleep 1 key --window %1 Return"));
        Assert.Contains("AddressTranslatorTool 1.3.0 installed.", output);

        Serve("1.2.0");
        // With an older version served, the up-to-date box needs an OK; with nostatus no box
        // appears, otherwise the run would time out.
        Assert.Equal(0, Run("", "search --sync --name ^OK$ sleep 1 key --window %1 Return"));
        Assert.Equal(0, Run("nostatus"));
    }

    [Fact]
    public void NoInstallTellsWhetherANewerVersionIsServed()
    {
        Serve("1.3.0");
        // noinstall reports 1 or 0 and saves no settings, so no user.config appears under home.
        Assert.Equal(1, Run("quiet noinstall"));
        Serve("1.2.0");
        Assert.Equal(0, Run("quiet noinstall"));
        Assert.Empty(Directory.GetFiles(Path.Combine(work, "home"), "user.config", SearchOption.AllDirectories));
    }

    [Fact]
    public void QuietInstallsTheNewerVersion()
    {
        Serve("1.3.0");
        string output;
        Assert.Equal(2, Run("quiet", out output));
        Assert.Contains("AddressTranslatorTool 1.3.0 installed.", output);
    }

    [Fact]
    public void CheckDateAsksTheServerOnlyAfterThirtyDays()
    {
        Serve("1.3.0");
        // The first run saves LastCheckedDate, so the second, inside 30 days, returns 0 without
        // needing the stopped server.
        Assert.Equal(2, Run("checkdate quiet"));
        StopServer();
        Assert.Equal(0, Run("checkdate quiet"));
    }

    [Fact]
    public void ErrorsShowTheDialogUntilTurnedOffAndReturnTheirCode()
    {
        Serve("not a version");
        // Space ticks the checkbox and Return presses OK, turning dialogs off, so the later
        // nostatus runs return their codes without a window.
        Assert.Equal(-4, Run("", "search --sync --name \"Version Info file was invalid\" search --name ^Error$ sleep 1 key --window %1 space Return"));
        Assert.Equal(-4, Run("quikeval"));
        Serve("1.3.0", "AnotherTool");
        Assert.Equal(-4, Run("quiet nostatus"));

        Serve("1.3.0");
        File.Delete(Path.Combine(work, "app/AddressTranslatorTool.exe"));
        // With the tool removed, the error code is -2; with the server stopped, it is -3.
        Assert.Equal(-2, Run("quikeval"));

        StopServer();
        Assert.Equal(-3, Run("quikeval"));
    }
}
