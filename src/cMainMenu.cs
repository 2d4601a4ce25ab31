/*
 * Runs the main menu and the profile screen as two panels switched with SetActive. Start creates
 * the profile manager and calls cGlobal.init. Button handlers take a string parameter, and eight
 * checkbox callbacks choose the current profile by reading the matching label. Each profile change
 * is saved at once, and updateProfilesList then redraws the checkboxes and buttons. Starting a
 * game opens the "Base" scene once the current profile has completed a level, and "Game"
 * otherwise.
 */
using System;
using System.Diagnostics;
using UnityEngine;

public class cMainMenu : MonoBehaviour
{
	public GameObject m_mainMenuObj;
	public GameObject m_profileObj;

	public UICheckbox[] m_profilesCheckbox;
	public UILabel[] m_profilesLabels;
	public UIInput m_inputField;
	public GameObject m_continueButtonObject;
	public GameObject m_deleteButtonObject;
	public GameObject m_createButtonObject;

	/// <summary>
	/// Created in Start; every handler uses it, so none may run before Start.
	/// </summary>
	cProfileManager m_profileManager;

	// Use this for initialization
	void Start()
	{
		m_profileManager = new cProfileManager();
		m_mainMenuObj.SetActive(true);
		m_profileObj.SetActive(false);
		cGlobal.init();
	}
	void onStartGame(string param)
	{
		cProfile current = m_profileManager.getCurrentProfile();
		// Example: 0 levels completed loads "Game"; 1 or more loads "Base".
		if (current.numLevelsCompleted > 0)
		{
			Application.LoadLevel("Base");
		}
		else
		{
			Application.LoadLevel("Game");
		}
	}

	void onExit(string param)
	{
		Application.OpenURL(String.Empty);
		Process.GetCurrentProcess().Kill();
	}

	void onProfile(string param)
	{
		m_mainMenuObj.SetActive(false);
		m_profileObj.SetActive(true);
		updateProfilesList();
	}

	void onCreateNewProfile(string param)
	{
		createProfile(m_inputField.text);
		// The field is reset after every attempt, even when createProfile rejects the name.
		m_inputField.text = "New Player Name";
	}

	void onSubmitNewProfile()
	{
		// Passes an empty string, which onCreateNewProfile ignores because it reads the input
		// field.
		onCreateNewProfile(String.Empty);
	}
	void onDeleteProfile(string param)
	{
    	cProfile current = m_profileManager.getCurrentProfile();

    	m_profileManager.removeProfile(current.name);
    	// A new current profile is chosen and saved before the list is redrawn, so the redraw
    	// never shows the removed name as current.
    	m_profileManager.setDefaultCurrentProfile();
    	m_profileManager.save();
		updateProfilesList();
	}

	void onContinue(string param)
	{
		m_mainMenuObj.SetActive(true);
		m_profileObj.SetActive(false);
	}

	void createProfile(string profileName)
	{
		// Rejects both empty and existing names; both cases reach the "already exists" log.
		if (profileName != String.Empty && !m_profileManager.isExist(profileName))
		{
			UnityEngine.Debug.Log("Create profile '" + profileName + "'");
			m_profileManager.addProfile(profileName);
			// The new profile becomes current and is saved at once.
			m_profileManager.setCurrentProfile(profileName);
    	 	m_profileManager.save();
			updateProfilesList();
		}
		else
		{
			UnityEngine.Debug.Log("Profile '" + profileName + "' already exists!");
		}
	}

	void updateProfilesList()
	{
		string[] names;
		m_profileManager.getAllProfilesNames(out names);

		cProfile current = m_profileManager.getCurrentProfile();
		for (int i = 0; i < m_profilesCheckbox.Length; i++)
		{
			// Checkbox i calls OnActivate(i+1), which reads label i, so m_profilesLabels needs an
			// entry for every visible checkbox.
			m_profilesCheckbox[i].functionName = "OnActivate" + (i + 1);
			// Every box is unchecked first, and only the box whose label matches the current
			// profile is checked again.
			m_profilesCheckbox[i].isChecked = false;
			if (i < names.Length)
			{
				m_profilesCheckbox[i].gameObject.SetActive(true);
				m_profilesLabels[i].text = names[i];
				if (current.name == names[i])
				{
					m_profilesCheckbox[i].isChecked = true;
				}
			}
			else
			{
				m_profilesCheckbox[i].gameObject.SetActive(false);
			}
		}
		if (names.Length == 0)
		{
			m_continueButtonObject.SetActive(false);
			m_deleteButtonObject.SetActive(false);
		}
		else
		{
			m_continueButtonObject.SetActive(true);
			m_deleteButtonObject.SetActive(true);
		}
		m_createButtonObject.SetActive(true);
		m_inputField.gameObject.SetActive(true);
		// At eight or more profiles the input field and create button are hidden, matching the
		// eight OnActivate handlers; with 8 names both are hidden.
		if (names.Length >= 8)
		{
			m_inputField.gameObject.SetActive(false);
			m_createButtonObject.SetActive(false);
		}
	}

	void activeProfile(string profileName)
	{
    	m_profileManager.setCurrentProfile(profileName);
    	m_profileManager.save();
	}

	/// <summary>
	/// Only checked events switch profiles, so unchecking the previous box does nothing;
	/// OnActivate1 through OnActivate8 read labels 0 to 7.
	/// </summary>
	void OnActivate1(bool isChecked) {
		if (isChecked) {
			activeProfile(m_profilesLabels[0].text);
		}
	}
	void OnActivate2(bool isChecked) {
		if (isChecked) {
			activeProfile(m_profilesLabels[1].text);
		}
	}
	void OnActivate3(bool isChecked) {
		if (isChecked) {
			activeProfile(m_profilesLabels[2].text);
		}
	}
	void OnActivate4(bool isChecked) {
		if (isChecked) {
			activeProfile(m_profilesLabels[3].text);
		}
	}
	void OnActivate5(bool isChecked) {
		if (isChecked) {
			activeProfile(m_profilesLabels[4].text);
		}
	}
	void OnActivate6(bool isChecked) {
		if (isChecked) {
			activeProfile(m_profilesLabels[5].text);
		}
	}
	void OnActivate7(bool isChecked) {
		if (isChecked) {
			activeProfile(m_profilesLabels[6].text);
		}
	}
	void OnActivate8(bool isChecked) {
		if (isChecked) {
			activeProfile(m_profilesLabels[7].text);
		}
	}
}
