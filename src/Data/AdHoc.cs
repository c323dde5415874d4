using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// A home-screen banner: its image is downloaded on demand and tapping it opens actionUrl.
	/// </summary>
	public class AdHoc {
		private ApiJson.GameApi.AdHoc json;

		public Texture texture;
		public bool isReady = false;

		public AdHoc (ApiJson.GameApi.AdHoc json)
		{
			this.json = json;
		}

		public string actionUrl { get { return json.actionUrl; } }

		public bool haveAction { get { return !string.IsNullOrEmpty(actionUrl); } }

		/// <summary>
		/// Calls onComplete once the download ends; isReady tells whether texture holds the image.
		/// </summary>
		public void DownloadTexture(Action onComplete)
		{
			if (string.IsNullOrEmpty(json.imageUrl)) {
				isReady = false;
				onComplete();
				return;
			}
			TextureDownloader.GetTexture(json.imageUrl, new Vector2(1024, 512), (isDone, textureCache) => {
				isReady = isDone;
				texture = textureCache.texture;
				onComplete();
			});
		}
	}
}
