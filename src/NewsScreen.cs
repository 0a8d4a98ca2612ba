/*
 * Shows the news text from the "News" remote config, or a localized fallback when that text is
 * empty. Each display stores the text in PlayerPrefs as read. HasUnreadNews compares the
 * configured text with the stored one, so news counts as unread whenever the text changes.
 */
using UnityEngine;
using System;


public class NewsScreen : UIScreen {
	public Action EventBackPressed;
	
	private class Config
	{
		public static readonly Config Default = new Config();

		public bool Enabled;
		public string Text = string.Empty;
	}
	[SerializeField]
	UILabel _newsLabel;

	[SerializeField]
	string _emptyText;

	TopBarController _topBar;
	
	private static Config GetConfig()
	{
		// Without a "News" config the default with empty text is used, which HasUnreadNews treats
		// as nothing unread.
		return App.RemoteConfig.Get<Config>("News") ?? Config.Default;
	}

	static string LastReadText
	{
		get
		{
			return PlayerPrefs.GetString("NewsLastReadText", string.Empty);
		}
		set
		{
			PlayerPrefs.SetString("NewsLastReadText", value);
			PlayerPrefs.Save();
		}
	}

	public static bool HasUnreadNews
	{
		get
		{
			var config = GetConfig();
			if (string.IsNullOrEmpty(config.Text))
			{
				return false;
			}

			return LastReadText != config.Text;
		}
	}

	public void BackPressed()
	{
		if (EventBackPressed != null)
			EventBackPressed();
	}

	void Awake()
	{
		_topBar = FindObjectOfType<TopBarController>();
	}

	void OnEnable()
	{
		UpdateUI();
		_topBar.RegisterBack(BackPressed);
	}

	void OnDisable()
	{
		_topBar.UnregisterBack(BackPressed);
	}

	void OnRemoteConfigChanged()
	{
		UpdateUI();
	}

	void UpdateUI()
	{
		var config = GetConfig();
		if (!string.IsNullOrEmpty(config.Text))
		{
			_newsLabel.text = config.Text;
			// Displaying the news is what marks it read; with empty text the stored value is
			// cleared.
			LastReadText = config.Text;
		}
		else
		{
			_newsLabel.text = Localization.Get(_emptyText);
			LastReadText = string.Empty;
		}
	}
}
