namespace Data
{
	/// <summary>
	/// A login announcement; the text comes from the server's json and isRead is kept locally.
	/// </summary>
	public class Announcement {
		private ApiJson.GameApi.Announcement json;

		public bool isRead = false;

		public Announcement (ApiJson.GameApi.Announcement json)
		{
			this.json = json;
		}

		public string title { get { return json.title; } }
		public string content { get { return json.content; } }
		public string buttonName { get { return json.buttonName; } }
		public string buttonUrl { get { return json.buttonUrl; } }

		public bool haveButton { get { return !string.IsNullOrEmpty(buttonName) && !string.IsNullOrEmpty(buttonUrl); } }
	}
}
