/*
 * Downloads images into Texture2D objects through a lazily loaded singleton and keeps the results
 * in texturePool. A request first checks the pool by hash; on a hit it calls onComplete at once,
 * on the caller's stack. Otherwise a coroutine fetches the URL with WWW and later calls
 * onComplete, either with true and the pooled entry or with false and errorTexture.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class TextureDownloader : iMono
{
    static TextureDownloader _instance = null;

    static TextureDownloader instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = PrefabLoader.Load<TextureDownloader>(PrefabID.TextureDownloader_Prefab);
            }

            return _instance;
        }
    }

    public Texture2D errorTexture;

    public Dictionary<string, TextureCache> texturePool = new Dictionary<string, TextureCache>();

    public class TextureCache
    {
        public Texture2D texture = null;
        public Vector2 size = Vector2.zero;
        public string downloadUrl = "";

        public TextureCache(string downloadUrl, Vector2 size)
        {
            this.downloadUrl = downloadUrl;
            this.size = size;
        }

        public string hash
        {
            get
            {
                // The key mixes the URL and the requested size: url "a" with size (64, 32) hashes
                // the string "a6432".
                return Common.MD5String(downloadUrl + size.x + size.y);
            }
        }
    }

    public static void GetTexture(string url, Vector2 size, Action<bool, TextureCache> onComplete)
    {
        instance._GetTexture(url, size, onComplete);
    }

    void _GetTexture(string url, Vector2 size, Action<bool, TextureCache> onComplete)
    {
        var textureInfo = new TextureCache(url, size);

        if (texturePool.ContainsKey(textureInfo.hash))
        {
            onComplete(true, texturePool[textureInfo.hash]);
        }
        else
        {
            StartCoroutine(DownloadTexture(textureInfo, onComplete));
        }
    }

    IEnumerator DownloadTexture(TextureCache textureCache, Action<bool, TextureCache> onComplete)
    {
        WWW urlWWW = new WWW(textureCache.downloadUrl);

        urlWWW.threadPriority = ThreadPriority.Low;

        TextureFormat format = TextureFormat.ETC_RGB4;

        // The texture is created at the requested size and format before the download finishes,
        // and LoadImageIntoTexture then fills it.
        Texture2D texture = new Texture2D((int)textureCache.size.x, (int)textureCache.size.y, format, false);

        yield return urlWWW;

        if (string.IsNullOrEmpty(urlWWW.error))
        {
            urlWWW.LoadImageIntoTexture(texture);

            textureCache.texture = texture;

            //캐시에 저장하자.
            yield return null;//절대적으로 필요함. 텍스쳐가 로드되는 시간을 벌기 위해.

            // Another request for the same key may have finished while this one waited, so an
            // existing entry is overwritten instead of added twice.
            if (texturePool.ContainsKey(textureCache.hash))
                texturePool[textureCache.hash] = textureCache;
            else
                texturePool.Add(textureCache.hash, textureCache);

            onComplete(true, textureCache);
        }
        else
        {
            // Failures are not pooled, so the next request for the same key downloads again.
            textureCache.texture = errorTexture;
            onComplete(false, textureCache);
        }
    }
}
