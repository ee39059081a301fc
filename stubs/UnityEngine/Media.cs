// Stand-in for Unity's WWW (a real HTTP GET through HttpClient, or a file:// read), scene loading,
// audio and video (state only: there is no device), and the Android bridge classes (no Android
// runtime here). Also a text screen in place of the renderer. Written from the scripts' calls.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.UI;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private volatile bool finished;
        private volatile float fraction;
        private byte[] data;

        public WWW(string url)
        {
            Task.Run(() => Fetch(url));
        }

        public bool isDone { get { return finished; } }

        public float progress { get { return finished ? 1 : fraction; } }

        public string error { get; private set; }

        public byte[] bytes { get { return data ?? new byte[0]; } }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public AssetBundle assetBundle { get { return AssetBundle.FromBytes(bytes); } }

        public override bool keepWaiting { get { return !finished; } }

        private async Task Fetch(string address)
        {
            try
            {
                if (address.StartsWith("file://"))
                {
                    data = await File.ReadAllBytesAsync(address.Substring("file://".Length));
                    return;
                }
                string proxy = Environment.GetEnvironmentVariable("http_proxy");
                HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
                if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
                using HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) };
                using HttpResponseMessage response = await client.GetAsync(address, HttpCompletionOption.ResponseHeadersRead);
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    return;
                }
                long total = response.Content.Headers.ContentLength ?? 0;
                using Stream stream = await response.Content.ReadAsStreamAsync();
                MemoryStream buffer = new MemoryStream();
                byte[] chunk = new byte[4096];
                int read;
                while ((read = await stream.ReadAsync(chunk)) > 0)
                {
                    buffer.Write(chunk, 0, read);
                    if (total > 0) fraction = (float)buffer.Length / total;
                }
                data = buffer.ToArray();
            }
            catch (Exception e)
            {
                error = e.Message;
            }
            finally
            {
                finished = true;
            }
        }
    }

    public class AsyncOperation : CustomYieldInstruction
    {
        public bool allowSceneActivation = true;

        public float progress { get; internal set; }

        public bool isDone { get; internal set; }

        public override bool keepWaiting { get { return !isDone; } }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        /// <summary>
        /// This stub never reads playOnAwake, so the clip is not started on awake as Unity would
        /// start it. A script must call Play.
        /// </summary>
        public bool playOnAwake = true;

        public bool isPlaying { get; private set; }

        /// <summary>The clip last started by PlayOneShot: what the speaker heard last.</summary>
        public AudioClip lastOneShot { get; private set; }

        /// <summary>
        /// Nothing actually plays, so isPlaying stays true until Stop. In Unity it turns false when
        /// a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }

        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip oneShot) { lastOneShot = oneShot; }
    }

    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className) { throw new NotSupportedException("No Android runtime: " + className); }

        public T GetStatic<T>(string fieldName) { throw new NotSupportedException(); }

        public void Call(string methodName, params object[] args) { throw new NotSupportedException(); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>Stands in for the renderer: the active hierarchy as text, with each Text's text.</summary>
    public static class TextScreen
    {
        public static string Render()
        {
            StringBuilder screen = new StringBuilder();
            foreach (GameObject root in Engine.RootObjects().Where(g => g.activeInHierarchy)) Render(root, 0, screen);
            return screen.ToString();
        }

        private static void Render(GameObject go, int depth, StringBuilder screen)
        {
            Text text = go.GetComponent<Text>();
            screen.Append(' ', depth * 2).Append(go.name);
            if (text != null && text.enabled) screen.Append(": ").Append(text.text);
            screen.AppendLine();
            foreach (Transform child in go.transform.children.Where(c => c.gameObject.activeInHierarchy)) Render(child.gameObject, depth + 1, screen);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Scenes are not written: loading one clears the old scene and leaves it empty.</summary>
    public static class SceneManager
    {
        internal static AsyncOperation current;

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            current = new AsyncOperation();
            return current;
        }

        internal static void Tick()
        {
            if (current == null) return;
            // In Unity, progress follows the real load. Here it rises 0.3 per Tick to a cap of
            // 0.9, giving 0.3, 0.6 and then 0.9 on the third Tick. With allowSceneActivation set,
            // that third Tick unloads the scene and finishes in the same frame. With it false,
            // progress stays at 0.9, as in Unity.
            current.progress = Math.Min(0.9f, current.progress + 0.3f);
            if (current.progress >= 0.9f && current.allowSceneActivation)
            {
                Engine.UnloadScene();
                current.progress = 1;
                current.isDone = true;
                current = null;
            }
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object { }

    public sealed class VideoPlayer : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }
}
