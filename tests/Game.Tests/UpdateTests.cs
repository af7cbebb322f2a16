/*
 * Runs the startup resource update against a local HTTP server and checks what was requested,
 * loaded and stored. AssetServer serves a temporary folder and logs each request path with its
 * Range header. Publish writes manifest_crc.txt and a folder named by the manifest bundle's CRC
 * that holds manifest.ab and the given bundles. Deploy copies the game's data, points AssetAddress
 * at the server and adds a built-in manifest with both bundles at version 1. Tests then start the
 * game on that data and either run it to completion or stop at the message dialog and answer it.
 * The APK test reads ApkDownloader's private destination folder by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Hashing;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>
/// The resource update of the start against an asset server that the test serves on
/// 127.0.0.1, and the forced APK download. The game here ships no bundle: a test deploys
/// the game's data with two built-in bundles, chaos and abilities, both preloaded.
/// </summary>
public class UpdateTests : IDisposable
{
    /// <summary>A folder served over HTTP, with Range; every request is recorded.</summary>
    sealed class AssetServer : IDisposable
    {
        readonly HttpListener m_listener = new HttpListener();
        public readonly string folder = GameRun.NewFolder();
        /// <summary>
        /// Written by the serving thread; Serve and Requests take a lock on the list.
        /// </summary>
        public readonly List<string> requests = new List<string>();
        public readonly string url;

        public AssetServer()
        {
            // Port 0 makes the OS pick a free loopback port; the probe is stopped so HttpListener
            // can bind that port through the prefix.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            m_listener.Prefixes.Add(url);
            m_listener.Start();
            // Serve runs on the thread pool until GetContext throws, which happens once Dispose
            // closes the listener.
            Task.Run(Serve);
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext c;
                try { c = m_listener.GetContext(); }
                catch (Exception) { return; }
                // The log entry is the path plus " bytes=N-" when a Range is sent, for example
                // "/game.apk bytes=2000-".
                string range = c.Request.Headers["Range"];
                lock (requests)
                    requests.Add(c.Request.Url.AbsolutePath + (range == null ? "" : " " + range));
                string file = Path.Combine(folder, c.Request.Url.AbsolutePath.TrimStart('/'));
                byte[] data = File.Exists(file) ? File.ReadAllBytes(file) : null;
                // Only open-ended ranges are parsed: "bytes=2000-" gives 2000. A missing file gets
                // 404, an offset above 0 gets 206 and the rest 200, and the body runs from the
                // offset to the end, so 4000 of 6000 bytes.
                int from = range == null ? 0 : int.Parse(range.Substring("bytes=".Length).TrimEnd('-'));
                c.Response.StatusCode = data == null ? 404 : from > 0 ? 206 : 200;
                if (data != null)
                    c.Response.OutputStream.Write(data, from, data.Length - from);
                c.Response.Close();
            }
        }

        /// <summary>
        /// Creates parent folders so paths such as "crc/manifest.ab" can be written.
        /// </summary>
        public void Put(string path, byte[] data)
        {
            string file = Path.Combine(folder, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, data);
        }

        public void Dispose()
        {
            m_listener.Close();
        }
    }

    // The preloaded bundles would answer the next test's tables.
    public void Dispose()
    {
        // These are the two names Deploy lists in preload_assets.txt.
        ResourceMgr.UnloadAssetBundle("chaos", "ResPreload");
        ResourceMgr.UnloadAssetBundle("abilities", "ResPreload");
    }

    /// <summary>
    /// Built once, so the built-in manifest and any server manifest that lists the same bytes carry
    /// the same CRC and size.
    /// </summary>
    static readonly byte[] BuiltInChaos = GameRun.Bundle("version.txt", "built in");
    static readonly byte[] Abilities = GameRun.Bundle("version.txt", "abilities");

    /// <summary>
    /// One manifest line: asset, CRC-32 as an unsigned decimal, version and byte length.
    /// </summary>
    static string Row(string asset, byte[] bundle, int version)
    {
        return asset + "," + Crc32.HashToUInt32(bundle) + "," + version + "," + bundle.Length + "\n";
    }

    /// <summary>
    /// Recursive copy; File.Copy without overwrite throws if a file exists, so the target must be
    /// new, as NewFolder gives.
    /// </summary>
    static void CopyFolder(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from))
            File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (string d in Directory.GetDirectories(from))
            CopyFolder(d, Path.Combine(to, Path.GetFileName(d)));
    }

    /// <summary>The game's data with the asset address set and the built-in bundles.</summary>
    static string Deploy(string assetAddress)
    {
        string data = GameRun.NewFolder();
        string res = Path.Combine(data, "Resources");
        CopyFolder(Path.Combine(GameRun.DataPath, "Resources"), res);
        string paramsFile = Path.Combine(res, "chaos", "common_params.csv");
        // Fills the empty AssetAddress field; Deploy("") keeps it empty.
        File.WriteAllText(paramsFile, File.ReadAllText(paramsFile).Replace("\nAssetAddress,,", "\nAssetAddress," + assetAddress + ","));
        // Only chaos is loaded at init, while both bundles are preloaded.
        File.WriteAllText(Path.Combine(res, "init_assets.txt"), "chaos\n");
        File.WriteAllText(Path.Combine(res, "preload_assets.txt"), "chaos\nabilities\n");
        File.WriteAllText(Path.Combine(res, "buildin_manifest.csv"), "asset,crc,version,size\n" + Row("chaos", BuiltInChaos, 1) + Row("abilities", Abilities, 1));
        string streaming = Path.Combine(data, "StreamingAssets");
        Directory.CreateDirectory(streaming);
        // StreamingAssets holds a manifest CRC of "1" and the two built-in bundle files.
        File.WriteAllText(Path.Combine(streaming, "manifest_crc.txt"), "1");
        File.WriteAllBytes(Path.Combine(streaming, "chaos.ab"), BuiltInChaos);
        File.WriteAllBytes(Path.Combine(streaming, "abilities.ab"), Abilities);
        return data;
    }

    /// <summary>Publishes a manifest (TextAsset android_manifest in manifest.ab) and its bundles.</summary>
    static uint Publish(AssetServer server, string manifest, params (string asset, byte[] bundle)[] bundles)
    {
        // The manifest bundle's own CRC names its server folder and is written as ASCII decimal to
        // manifest_crc.txt; the caller uses it to build request paths.
        byte[] manifestAb = GameRun.Bundle("android_manifest.txt", "asset,crc,version,size\n" + manifest);
        uint crc = Crc32.HashToUInt32(manifestAb);
        server.Put("manifest_crc.txt", Encoding.ASCII.GetBytes(crc.ToString()));
        server.Put(crc + "/manifest.ab", manifestAb);
        foreach (var b in bundles)
            server.Put(crc + "/" + b.asset + ".ab", b.bundle);
        return crc;
    }

    static DialogMessage Dialog()
    {
        return ScreenFactory.Instance.LoadElement(UIObjects.UIScreen.DialogMessage).GetComponent<DialogMessage>();
    }

    /// <summary>Starts the game on the data until the message dialog asks something.</summary>
    static DialogMessage StartUntilAsked(string data)
    {
        // A fresh engine on the data with only GameCore, run until the message dialog is the
        // current screen.
        GameRun.NewEngine(data);
        new GameObject("GameCore").AddComponent<GameCore>();
        GameRun.Until(() => TUIScreenMgr.Instance.GetCurrentScreen() == UIObjects.UIScreen.DialogMessage);
        return Dialog();
    }

    /// <summary>A button of the message dialog, then the frames of its closing.</summary>
    static void Press(string button)
    {
        GameRun.Press(Dialog(), "Buttons/" + button);
        GameRun.Frames(10);
    }

    static string Text(string bundle, string asset)
    {
        return ((TextAsset)ResourceMgr.Load(bundle, asset, typeof(TextAsset))).text;
    }

    [Fact]
    public void TheUpdateDownloadsTheChangedBundleWhoseTablesTheGameThenReads()
    {
        using (AssetServer server = new AssetServer())
        {
            // The shipped table must contain HPBase1 1.39; the server's chaos changes it to 1.5 at
            // version 2, while abilities is listed with the built-in bytes at version 1.
            string tables = File.ReadAllText(Path.Combine(GameRun.DataPath, "Resources", "chaos", "common_params.csv"));
            Assert.Contains("\nHPBase1,1.39,", tables);
            byte[] chaos = GameRun.Bundle("version.txt", "from the server", "common_params.csv", tables.Replace("\nHPBase1,1.39,", "\nHPBase1,1.5,"));
            uint crc = Publish(server, Row("chaos", chaos, 2) + Row("abilities", Abilities, 1), ("chaos", chaos));

            Assert.True(GameRun.StartIn(Deploy(server.url)));

            // Only the changed bundle is fetched; abilities, with the same CRC and version as
            // built in, is never requested.
            Assert.Contains("/" + crc + "/chaos.ab", server.requests);
            Assert.DoesNotContain("/" + crc + "/abilities.ab", server.requests);
            Assert.Equal("from the server", Text("chaos", "version"));
            Assert.Equal("abilities", Text("abilities", "version"));
            // 1.5 shows the game read its parameters from the downloaded chaos.
            Assert.Equal("1.5", ChaosModule.commonParamCfg.GetString("HPBase1"));
            // A finished update stores the manifest CRC, ManifestVersion 1 and "True" for
            // ResourceInitialized.
            Assert.Equal(crc.ToString(), PlayerPrefs.GetString("ManifestCRC"));
            Assert.Equal(1, PlayerPrefs.GetInt("ManifestVersion"));
            Assert.Equal("True", PlayerPrefs.GetString("ResourceInitialized"));

            // One asset on demand, from the same place.
            UnityEngine.Object loaded = null;
            // BeginLoad answers through the callback, so the test runs frames until it fires.
            AssetBundleLoader.BeginLoad("chaos", "version", typeof(TextAsset), o => loaded = o);
            GameRun.Until(() => loaded != null);
            Assert.Equal("from the server", ((TextAsset)loaded).text);
        }
    }

    /// <summary>
    /// Counts only exact matches, so requests that carry a Range are left out.
    /// </summary>
    static int Requests(AssetServer server, string path)
    {
        lock (server.requests)
            return server.requests.FindAll(r => r == path).Count;
    }

    [Fact]
    public void ABundleFailingItsCrcIsOfferedAgainOnOKAndNoEndsTheGame()
    {
        using (AssetServer server = new AssetServer())
        {
            byte[] chaos = GameRun.Bundle("version.txt", "from the server");
            // The manifest states the CRC of one chaos bundle while the server serves different
            // bytes, so every download fails its check.
            uint crc = Publish(server, Row("chaos", chaos, 2), ("chaos", GameRun.Bundle("version.txt", "damaged")));
            string bundle = "/" + crc + "/chaos.ab";

            Assert.True(StartUntilAsked(Deploy(server.url)).buttonNo.activeSelf);
            // Taken before OK; once the dialog is back, a higher count shows OK retried the
            // download.
            int tries = Requests(server, bundle);
            Press("ButtonOK");
            GameRun.Until(() => Dialog().gameObject.activeSelf);
            Assert.True(Requests(server, bundle) > tries);

            // No quits, and ManifestCRC stays empty because the update never finished.
            Press("ButtonNo");
            Assert.True(Engine.QuitRequested);
            Assert.Equal("", PlayerPrefs.GetString("ManifestCRC"));
            Assert.Empty(Engine.Exceptions);
        }
    }

    [Fact]
    public void ABadManifestEndsTheUpdateOnceTheErrorAndItsDetailsAreSeen()
    {
        using (AssetServer server = new AssetServer())
        {
            // "not-a-crc" cannot be read as a CRC, which breaks the manifest.
            Publish(server, "chaos,not-a-crc,2,10\n", ("chaos", GameRun.Bundle("version.txt", "from the server")));

            DialogMessage dialog = StartUntilAsked(Deploy(server.url));
            Assert.Equal(Localization.Localize("DIALOG_UPDATE_ERROR_TITLE"), dialog.labelTitle.text);
            // The first OK leads to a second dialog with OK only, naming the manifest, while the
            // game keeps running.
            Press("ButtonOK");
            Assert.True(dialog.gameObject.activeSelf);
            Assert.False(dialog.buttonNo.activeSelf);
            Assert.Contains("manifest", dialog.labelTitle.text + dialog.labelMessage.text);
            Assert.False(Engine.QuitRequested);
            // Behind the dialogs, at the progress it had, the loading screen says so.
            ScreenUpdating loading = ScreenFactory.Instance.LoadElement(UIObjects.UIScreen.Initializing).GetComponent<ScreenUpdating>();
            // The loading screen shows UPDATE_ERROR at progress 0.
            Assert.Equal(string.Format(Localization.Localize("UPDATE_ERROR"), 0), loading.labelMessage.text);

            // The second OK quits, and the updater is in Fini with no manifest CRC stored.
            Press("ButtonOK");
            Assert.True(Engine.QuitRequested);
            Assert.Equal(ResourceUpdater.State.Fini, ResourceUpdater.Instance.CurrentState);
            Assert.Equal("", PlayerPrefs.GetString("ManifestCRC"));
            Assert.Empty(Engine.Exceptions);
        }
    }

    [Fact]
    public void WithoutItsBundleListsTheStartLoadsNoBundleAndGoesOn()
    {
        // An empty address, and with both lists deleted the start still reaches AllDone.
        string data = Deploy("");
        File.Delete(Path.Combine(data, "Resources", "init_assets.txt"));
        File.Delete(Path.Combine(data, "Resources", "preload_assets.txt"));

        Assert.True(GameRun.StartIn(data));
        Assert.Equal(ResourceUpdater.State.AllDone, ResourceUpdater.Instance.CurrentState);
    }

    /// <summary>
    /// Title and message are joined so Contains matches text in either.
    /// </summary>
    static string Shown()
    {
        return Dialog().labelTitle.text + Dialog().labelMessage.text;
    }

    [Fact]
    public void AForcedApkDownloadResumesIsDeletedOnACrcMismatchAndAskedAgainThenInstalls()
    {
        GameRun.Start();
        using (AssetServer server = new AssetServer())
        {
            // A 6000-byte APK, 3000 'a' then 3000 'b'.
            byte[] apk = Encoding.ASCII.GetBytes(new string('a', 3000) + new string('b', 3000));
            server.Put("game.apk", apk);
            string crc = Crc32.HashToUInt32(apk).ToString();
            // The private static destinationPath is read by reflection and game.apk is appended to
            // it.
            string path = (string)typeof(ApkDownloader).GetField("destinationPath", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) + "game.apk";
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // An earlier download, stopped after 2000 damaged bytes.
            File.WriteAllBytes(path, new byte[2000]);

            // A partial file makes the forced request offer to continue. OK asks for
            // "bytes=2000-"; the joined file fails its CRC, is deleted, and the state becomes
            // cancelInstall.
            ApkDownloader.DownloadRequeset(server.url + "game.apk", "2.0", true, null, crc);
            Assert.Contains(string.Format(Localization.Localize("Download_APKContinueMsg"), "2.0"), Shown());
            Press("ButtonOK");
            GameRun.Until(() => ApkDownloader.updateApkState == ApkDownloader.state.cancelInstall);
            Assert.Contains("/game.apk bytes=2000-", server.requests);
            Assert.False(File.Exists(path));

            // The next request reports the CRC failure; OK downloads the whole file, whose bytes
            // must equal the APK, and the state becomes installing.
            ApkDownloader.DownloadRequeset(server.url + "game.apk", "2.0", true, null, crc);
            Assert.Contains(Localization.Localize("Download_CrcFail"), Shown());
            Press("ButtonOK");
            GameRun.Until(() => ApkDownloader.updateApkState == ApkDownloader.state.installing);
            Assert.Equal(apk, File.ReadAllBytes(path));

            // Back in the game while the installer runs: a forced update cannot go on.
            Engine.Pause(true);
            Engine.Pause(false);
            Assert.Equal(ApkDownloader.state.cancelInstall, ApkDownloader.updateApkState);
            Assert.True(Engine.QuitRequested);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
