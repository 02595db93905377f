/*
 * Binds the options screen's three toggle buttons to the music, effects and control-scheme
 * preferences. It also offers purchase restore and an erase of saved progress after confirmation.
 */
using UnityEngine;

public class OptionsController : MonoBehaviour
{
	public UIStateToggleBtn music;
	public UIStateToggleBtn effects;

	public UIStateToggleBtn controls;


	void Start()
	{
		useGUILayout = false;
		print("Options controller start");
		updateButtons();
	}

	void updateButtons()
	{
		effects.SetToggleState(UserPrefs.Effects ? 1 : 0);
		music.SetToggleState(UserPrefs.MusicEnabled ? 1 : 0);
		controls.SetToggleState(UserPrefs.Buttons ? 1 : 0);
	}

	/// <summary>
	/// Each tap flips the stored preference and refreshes all buttons 0.2 seconds later through
	/// Invoke, so the shown state is read back from UserPrefs.
	/// </summary>
	public void ControlsTaped()
	{
		UserPrefs.Buttons = !UserPrefs.Buttons;
		Invoke("updateButtons", 0.2f);
	}

	public void EffectsTaped()
	{
		UserPrefs.Effects = !UserPrefs.Effects;
		Invoke("updateButtons", 0.2f);
		Effects.NeedUpdate();
	}

	public void MusicTapped()
	{
		UserPrefs.MusicEnabled = !UserPrefs.MusicEnabled;
		Invoke("updateButtons", 0.2f);

		// Music.NeedUpdate re-reads the preference and starts a fade in or out.
		Music.NeedUpdate();
	}
	
	public void RestoreTransactions()
	{
		IABAndroid.restoreTransactions();
	}
	
	/// <summary>
	/// Data is cleared only when the yes/no panel answers true.
	/// </summary>
	public void EraseProgress()
	{
		YesNoPanel.Find().Quest(Strings.Get("Do you want to delete all saved data?"), (res) =>
		    {
			if (res)
			{
				eraseData();
			}

		});
	}
	
	void eraseData()
	{
		ProductInfo.Instance.Clear();
	}
}
