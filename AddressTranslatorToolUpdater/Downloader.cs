/*
 * Shows a modal progress dialog that downloads one URL to a local file, and reports failure by
 * throwing from the static DownloadFile. On load it asks wininet whether the connection goes
 * through a proxy, drops the WebClient proxy when it does not, and resolves the proxy for the URL
 * on a worker thread. A 50 ms UI timer polls the flag that thread sets and then starts the
 * asynchronous download. The completion handler records any error and disposes the form, which
 * ends ShowDialog.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.Net.Cache;
using System.Runtime.InteropServices;
using System.Threading;

namespace AddressTranslatorToolUpdater
{
    public partial class Downloader : Form
    {
        /// <summary>
        /// Set on the UI thread before the worker thread starts, and only read by that thread.
        /// </summary>
        private bool hasProxy = false;
        private IWebProxy proxy;
        /// <summary>
        /// Written by the worker thread once proxy resolution is done; the timer polls it to decide
        /// when to start the download.
        /// </summary>
        private bool proxyStuffInited = false;

        [Flags]
        private enum InternetConnectionState : int
        {
            INTERNET_CONNECTION_PROXY = 0x4,
        }

        [DllImport("wininet.dll", CharSet = CharSet.Auto)]
        private static extern bool InternetGetConnectedState(
            ref InternetConnectionState flags,
            int reserved);

        private string filename;
        private System.Windows.Forms.Timer timer;
        private Uri uri;
        private WebClient webClient;
        private Exception error;
            
        public static void DownloadFile(string url, string filename, string message = "Downloading file.", string caption = "Download")
        {
            Downloader downloader = new Downloader(url, filename, message, caption);
            downloader.ShowDialog();
            // The completion handler disposes the form, so a form that is still undisposed here
            // was closed by the user before the download finished.
            if (!downloader.IsDisposed) {
                // closed by the user before the download finished
                downloader.timer.Enabled = false;
                downloader.webClient.CancelAsync();
                throw new OperationCanceledException("The download was cancelled.");
            }
            // Errors from the download itself are rethrown on the caller's thread after the dialog
            // has ended.
            if (downloader.error != null) { throw downloader.error; }
        }

        private Downloader(string url, string filename, string message, string caption) {
            InitializeComponent();
            this.Text = caption;
            messageLabel.Text = message;
            uri = new Uri(url);
            this.filename = filename;
        }

        public bool connectingThroughProxy()
        {
            InternetConnectionState flags = 0;
            InternetGetConnectedState(ref flags, 0);

            // Only the proxy bit of the returned flags is tested; the call's own return value is
            // ignored.
            return (flags & InternetConnectionState.INTERNET_CONNECTION_PROXY) != 0;
        } 

        private void Downloader_Load(object sender, EventArgs ea)
        {
            // Progress percentages are scaled by 10 to fit this range, so 37% shows as 370.
            progressBar.Maximum = 1000;
            Application.DoEvents();
            webClient = new WebClient();
            webClient.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
            webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(webClient_DownloadProgressChanged);
            webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(webClient_DownloadFileCompleted);
            proxy = webClient.Proxy;
            hasProxy = connectingThroughProxy();
            if (!hasProxy)
            {
                // With no proxy in use, the request goes out directly.
                webClient.Proxy = null;
            }
            Thread thread = new Thread(initProxyStuff);
            thread.Start();
            // give the proxy stuff some time to get ready, but don't gum-up the GUI elements
            timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = true;
        }

        private void initProxyStuff()
        {
            if (hasProxy)
            {
                // The returned address is discarded; the call runs here so that any slow proxy
                // lookup happens off the UI thread.
                proxy.GetProxy(uri);
            }
            proxyStuffInited = true;
        }

        void timer_Tick(object sender, EventArgs e)
        {
            if (proxyStuffInited)
            {
                // Stopping the timer first keeps a later tick from starting a second download.
                timer.Enabled = false;
                statusLabel.Text = "Downloading...";
                webClient.DownloadFileAsync(uri, filename);
            }
        }

        void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e) {
            error = e.Error;
            progressBar.Value = progressBar.Maximum - 1;
            Application.DoEvents();
            // Disposing closes the modal dialog, which is how DownloadFile tells completion apart
            // from cancellation.
            this.Dispose();
        }

        void webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e) {
            progressBar.Style = ProgressBarStyle.Continuous;
            // Switches from the design-time marquee to a real fill once the first progress report
            // arrives.
            progressBar.Value = e.ProgressPercentage * 10;
        }
    }
}
