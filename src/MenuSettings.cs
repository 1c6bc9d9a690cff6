/*
 * Loads, applies and saves user settings as JSON in a file in the working directory. Defaults are
 * set first and then replaced by the file's contents when it parses. A missing or unreadable file
 * is recreated from the current settings. The settings are static, so LoadSettingsExtern can apply
 * quality without this menu, while the instance methods link them to the name field and quality
 * slider.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class MenuSettings : MonoBehaviour 
{
	[Serializable]
	public class UserSettings
	{
		public string userName;
		public float effetVolume;
		public float musicVolume;
		public int graphicsQuality;
	}

	public InputField InputName;
	public Slider QualitySlider;

	private static UserSettings m_userSettings;
	public static UserSettings userSettings
	{
		get { return m_userSettings; }
	}

	// Use this for initialization
	void Start()
	{
		LoadSettings();
	}


	public static void LoadSettingsExtern()
	{
		InitDefault();
		GetData();
		QualitySettings.SetQualityLevel(m_userSettings.graphicsQuality);
	}

	void SaveSettings()
	{
		m_userSettings.userName = InputName.text;

		// The second argument also applies expensive changes; the slider value is truncated to an
		// int.
		QualitySettings.SetQualityLevel((int)QualitySlider.value, true);
		m_userSettings.graphicsQuality = (int)QualitySlider.value;

		SerializeSettings();
	}

	void LoadSettings()
	{
		InitDefault();
		GetData();

		InputName.text = m_userSettings.userName;
		QualitySlider.value = m_userSettings.graphicsQuality;

		QualitySettings.SetQualityLevel(m_userSettings.graphicsQuality);
	}

	//Init default settings
	static void InitDefault()
	{
		// A new object each load, so a failed read leaves these defaults rather than earlier
		// values.
		m_userSettings = new UserSettings();
		m_userSettings.userName = "Sitll Ill";
		m_userSettings.effetVolume = 1.0f;
		m_userSettings.musicVolume = 1.0f;
		m_userSettings.graphicsQuality = 2;
	}

	static bool GetData()
	{
		bool result = false;

		try
		{
			// Any exception while reading or parsing, such as a missing file, rewrites the file
			// from the settings currently held.
			result = DeserializeSettings();
		}
		catch (System.Exception e)
		{
			print(e.Message);
			Debug.LogError("File does not exist: userFile.\nFile will be created.");
			//Create the file because it does not exist
			SerializeSettings();
		}

		return result;
	}

	static bool DeserializeSettings()
	{
		string json;
		using (StreamReader reader = new StreamReader(new FileStream(Constants.USER_SETTINGS_FILE, FileMode.Open)))
		{
			json = reader.ReadToEnd();
		}

		UserSettings temp = JsonUtility.FromJson<UserSettings>(json);

		// A null parse keeps the defaults and returns false.
		if (temp != null)
		{
			m_userSettings = temp;
			return true;
		}
		return false;
	}

	static void SerializeSettings()
	{
		// FileMode.Create empties any existing file before writing.
		using (StreamWriter writer = new StreamWriter(new FileStream(Constants.USER_SETTINGS_FILE, FileMode.Create)))
		{
			writer.Write(JsonUtility.ToJson(m_userSettings));
		}
	}
}
