/*
 * Shared tag, layer and save-file name strings; MenuSettings opens USER_SETTINGS_FILE as a path
 * relative to the working directory.
 */
using UnityEngine;

public class Constants : MonoBehaviour
{
	public const string TAG_FRIEND = "Friend";
	public const string TAG_FOE = "Foe";

	public const string LAYER_ENTITIES = "Entities";
	public const string LAYER_BULLETS = "Bullets";

	// Files
	public const string HIGH_SCORE_FILE_NAME = "score";
	public const string USER_SETTINGS_FILE = "userFile";
}
