using System;
using System.Diagnostics;
using System.IO;
using Xunit;

public class PatchTests
{
    static string NewDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "patch_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    static int FreePort()
    {
        var l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        l.Start();
        int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    // A real FTP server (Debian's python3-pyftpdlib) on loopback, serving a fresh folder.
    static Process StartFtpServer(string root, int port)
    {
        var psi = new ProcessStartInfo("/usr/bin/python3",
            $"-m pyftpdlib -i 127.0.0.1 -p {port} -w -d {root} -u patch -P secret")
        { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true };
        Process p = Process.Start(psi);
        p.ErrorDataReceived += (s, e) => { };
        p.BeginErrorReadLine();
        p.BeginOutputReadLine();
        for (int i = 0; i < 100; i++)
        {
            try { using (new System.Net.Sockets.TcpClient("127.0.0.1", port)) return p; }
            catch (System.Net.Sockets.SocketException) { System.Threading.Thread.Sleep(100); }
        }
        p.Kill();
        throw new Exception("FTP server did not start");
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
            Assert.True(manager.UploadFile(url, Path.Combine(local, "bundle.assetbundle"), "--id:patch", "--pw:secret"));
            Assert.Equal("bundle-v2", File.ReadAllText(Path.Combine(serverRoot, "patch", "bundle.assetbundle")));

            Assert.True(manager.DownloadDir(url, back, "--id:patch", "--pw:secret"));
            Assert.Single(manager.RemoteFtpList);
            Assert.Equal(9, manager.RemoteFtpList.TotalFileSize);
            Assert.Equal("bundle-v2", File.ReadAllText(Path.Combine(back, "bundle.assetbundle")));
            Assert.True(ValtaNix.FTP.Manager.IsExists(url + "/bundle.assetbundle", "patch", "secret"));
        }
        finally
        {
            server.Kill();
            server.WaitForExit();
        }
    }
}
