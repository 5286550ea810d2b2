/*
 * Runs the patch download path, the asset bundle loader and the FTP manager against real servers
 * and files. Each test makes fresh temporary folders and starts a python3 HTTP or FTP server on a
 * free loopback port. It waits until that port accepts a connection, drives the code under test,
 * and kills the server in a finally block. The patch service works through coroutines, so its test
 * advances engine frames with RunFramesUntil until a callback flag or result is set.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections;
using UnityEngine;
using Xunit;

public class PatchTests
{
    static string NewDir()
    {
        // The "N" format gives 32 hex digits with no hyphens, so every call yields a separate
        // folder and tests never see each other's files.
        string dir = Path.Combine(Path.GetTempPath(), "patch_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    static int FreePort()
    {
        // Port 0 lets the system pick a free port. The listener is stopped before returning so the
        // server process can bind that same port.
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    // A real FTP server (Debian's python3-pyftpdlib) on loopback, serving a fresh folder.
    static Process StartFtpServer(string root, int port)
    {
        var psi = new ProcessStartInfo("/usr/bin/python3",
            $"-m pyftpdlib -i 127.0.0.1 -p {port} -w -d {root} -u patch -P secret")
        { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
        Process p = Process.Start(psi);
        // Redirected output that is never read can fill its pipe and stall the child. Reading both
        // streams asynchronously keeps the server running.
        p.ErrorDataReceived += (s, e) => { };
        p.BeginErrorReadLine();
        p.BeginOutputReadLine();
        // Polls up to 100 times, 100 ms apart, so it waits about 10 seconds. A successful TCP
        // connect means the server is listening, and the probe connection is closed at once.
        for (int i = 0; i < 100; i++)
        {
            try { using (new System.Net.Sockets.TcpClient("127.0.0.1", port)) return p; }
            catch (System.Net.Sockets.SocketException) { System.Threading.Thread.Sleep(100); }
        }
        // The process is killed before throwing so a server that never listened is not left
        // running.
        p.Kill();
        throw new Exception("FTP server did not start");
    }

    static Process StartHttpServer(string root, int port)
    {
        var psi = new ProcessStartInfo("/usr/bin/python3", $"-m http.server {port} --bind 127.0.0.1 --directory {root}")
        { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
        Process p = Process.Start(psi);
        p.BeginErrorReadLine();
        p.BeginOutputReadLine();
        WaitForPort(p, port);
        return p;
    }

    static void WaitForPort(Process p, int port)
    {
        for (int i = 0; i < 100; i++)
        {
            try { using (new System.Net.Sockets.TcpClient("127.0.0.1", port)) return; }
            catch (System.Net.Sockets.SocketException) { System.Threading.Thread.Sleep(100); }
        }
        p.Kill();
        throw new Exception("server did not start");
    }

    static void RunFramesUntil(Func<bool> done)
    {
        // Runs at most 500 frames with a 5 ms sleep after each. It returns quietly on timeout, and
        // the caller's assertions then report the failure.
        for (int i = 0; i < 500 && !done(); i++)
        {
            PlayerLoop.RunFrames(1);
            System.Threading.Thread.Sleep(5);
        }
    }

    // The game's final patch list downloader: fetches the list from the patch server into the local root.
    static IEnumerator DownloadFinalPatchList(string remoteURL, string localRoot)
    {
        // The file name is appended directly, so remoteURL must end with a separator.
        WWW www = new WWW(remoteURL + "final.patchlist.txt");
        yield return www;
        File.WriteAllText(localRoot.Substring("file://".Length) + "final.patchlist.txt", www.text);
    }

    [Fact]
    public void PatchService_DownloadsThePatchListThenTheChangedBundleFromItsVersionFolder()
    {
        string server = NewDir(), local = NewDir();
        // path, version, size, folder of that version
        File.WriteAllText(Path.Combine(server, "final.patchlist.txt"), "bundle/hero.assetbundle\t3\t9\tv3\n");
        Directory.CreateDirectory(Path.Combine(server, "v3", "bundle"));
        File.WriteAllText(Path.Combine(server, "v3", "bundle", "hero.assetbundle"), "hero-v3!!");
        int port = FreePort();
        Process http = StartHttpServer(server, port);
        try
        {
            bool listReady = false;
            RPU.Service.SetPatchSystemFileDownloader(null, DownloadFinalPatchList, () => listReady = true);
            // The lookup reads the downloaded list each time it is called.
            // "bundle/hero.assetbundle\t3\t9\tv3" splits into four columns, giving version 3, size
            // 9 and dir "v3". When no line matches, it zeroes its outputs and returns false.
            RPU.Service.SetDefaultService(RPU.WWWMode.VHTTP, $"127.0.0.1:{port}", local,
                delegate (string key, out float version, out int size, out string dir)
                {
                    foreach (string line in File.ReadAllLines(Path.Combine(local, "final.patchlist.txt")))
                    {
                        string[] c = line.Split('\t');
                        if (c[0] != key) continue;
                        version = float.Parse(c[1]); size = int.Parse(c[2]); dir = c[3];
                        return true;
                    }
                    version = 0; size = 0; dir = null;
                    return false;
                });
            RunFramesUntil(() => listReady);
            Assert.True(File.Exists(Path.Combine(local, "final.patchlist.txt")));

            string got = null;
            // Got stores either the text or an "error ..." string, so got stops being null even on
            // failure and the loop below ends.
            RPU.Service.LoadAsyncFromVersionWeb("bundle/hero.assetbundle", (w, error) => Got(w, error, s => got = s), RPU.AssetCacheGroup.Temporal);
            RunFramesUntil(() => got != null);
            Assert.Equal("hero-v3!!", got);
            Assert.NotNull(RPU.Service.GetAssetCache("bundle/hero.assetbundle"));
        }
        finally
        {
            // WaitForExit after Kill makes sure the server has ended before the next test.
            http.Kill();
            http.WaitForExit();
        }
    }

    /// <summary>
    /// Records the result and ends at once. The "error " prefix keeps a failure from matching the
    /// expected text.
    /// </summary>
    static IEnumerator Got(WWW www, bool error, Action<string> keep)
    {
        keep(error ? "error " + www.error : www.text);
        yield break;
    }

    [Fact]
    public void BundleLoader_LoadsAPatchedAssetBundleOnceAndServesItAgainFromMemory()
    {
        // the loader names the Android build of a bundle "<name>_mobile_and.assetbundle"
        string name = "hero_" + Guid.NewGuid().ToString("N");
        string file = Path.Combine(Application.persistentDataPath, name + "_mobile_and.assetbundle");
        File.WriteAllBytes(file, new byte[] { 1, 2, 3 });

        TsLoader loader = new TsLoadRequest(TsLoadRequest.LoadType.AssetBundleLoad, name).Load();
        Assert.True(loader.IsLoaded);
        Assert.NotNull(loader.LoadObject.assetbundle);

        // With the file gone, the second load can only succeed from memory. Assert.Same checks
        // that the very same object is returned.
        File.Delete(file);
        TsLoader again = new TsLoadRequest(TsLoadRequest.LoadType.AssetBundleLoad, name).Load();
        Assert.True(again.IsLoaded);
        Assert.Same(loader.LoadObject, again.LoadObject);

        Assert.False(new TsLoadRequest(TsLoadRequest.LoadType.AssetBundleLoad, "missing_" + name).Load().IsLoaded);
    }

    [Fact]
    public void FtpManager_UploadsListsAndDownloadsAFolder()
    {
        string serverRoot = NewDir(), local = NewDir(), back = NewDir();
        int port = FreePort();
        Process server = StartFtpServer(serverRoot, port);
        try
        {
            string url = $"ftp://127.0.0.1:{port}/patch";
            File.WriteAllText(Path.Combine(local, "bundle.assetbundle"), "bundle-v2");

            var manager = new ValtaNix.FTP.Manager();
            // Credentials go to UploadFile, DownloadDir and UploadDir as "--id:" and "--pw:"
            // option strings, while IsExists takes them plain.
            Assert.True(manager.UploadFile(url, Path.Combine(local, "bundle.assetbundle"), "--id:patch", "--pw:secret"));
            Assert.Equal("bundle-v2", File.ReadAllText(Path.Combine(serverRoot, "patch", "bundle.assetbundle")));

            Assert.True(manager.DownloadDir(url, back, "--id:patch", "--pw:secret"));
            Assert.Single(manager.RemoteFtpList);
            // 9 is the length of "bundle-v2", the only file listed.
            Assert.Equal(9, manager.RemoteFtpList.TotalFileSize);
            Assert.Equal("bundle-v2", File.ReadAllText(Path.Combine(back, "bundle.assetbundle")));
            Assert.True(ValtaNix.FTP.Manager.IsExists(url + "/bundle.assetbundle", "patch", "secret"));

            // a folder given with a trailing separator keeps its files' names on the server
            string folder = NewDir();
            File.WriteAllText(Path.Combine(folder, "hero.assetbundle"), "hero-v2");
            Assert.True(manager.UploadDir(url + "/folder", folder + Path.DirectorySeparatorChar, "--id:patch", "--pw:secret"));
            Assert.Equal("hero-v2", File.ReadAllText(Path.Combine(serverRoot, "patch", "folder", "hero.assetbundle")));
        }
        finally
        {
            server.Kill();
            server.WaitForExit();
        }
    }

    [Fact]
    public void FtpManager_RefusesAMissingLocalPathAndReportsAMissingRemoteFile()
    {
        string serverRoot = NewDir();
        int port = FreePort();
        Process server = StartFtpServer(serverRoot, port);
        try
        {
            string url = $"ftp://127.0.0.1:{port}/patch";
            // Uploading from a local path that does not exist returns false.
            Assert.False(ValtaNix.FTP.Manager.Start(ValtaNix.FTP.TYPE.UPLOAD, url, Path.Combine(serverRoot, "none"), "--id:patch", "--pw:secret"));
            Assert.False(ValtaNix.FTP.Manager.IsExists($"ftp://127.0.0.1:{port}/none.assetbundle", "patch", "secret"));
            Assert.False(new ValtaNix.FTP.Manager().DeleteDir($"ftp://127.0.0.1:{port}/none", "--id:patch", "--pw:secret"));
        }
        finally
        {
            server.Kill();
            server.WaitForExit();
        }
    }
}
