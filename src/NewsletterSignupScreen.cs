/*
 * Collects newsletter sign-up entries typed into an input field. It keeps them in PlayerPrefs as
 * one '#'-separated string and returns to the main menu on submit. On load it saves the current
 * game file and tears down the SerialisationManager. Holding a touch for several seconds hides the
 * form and lists the stored entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewsletterSignupScreen : MonoBehaviour
{
	#region Statics

	const string emailKey = "newsletterSignups";
	const char seperator = '#';
	const string mainMenuName = "MainMenu";

	#endregion

	#region Fields

	public UIInput inputField;
	public GameObject widget;
	public GameObject emailLabel;

	const string emailAdress = "signup.sender@example.com";
	const string password = "YOUR_PASSWORD";

	float countdown = 0f;
	List<string> emails = new List<string>();
	float sendThreshold = 5f;

	#endregion

	void Awake()
	{
		string playerPrefsEmails = PlayerPrefs.GetString( emailKey, string.Empty );
		if ( !string.IsNullOrEmpty( playerPrefsEmails ) )
		{
			// Restores the stored list. An empty stored string leaves the list empty instead of
			// adding one blank entry.
			emails.AddRange( playerPrefsEmails.Split( seperator ) );

		}

		if ( SerialisationManager.instance != null )
		{
			SerialisationManager.instance.SaveFile();
			SerialisationManager.instance.Destroy();
		}
	}

	public void Submit()
	{
		// Only input that contains an '@' is kept. Save and Quit still run when the input is
		// rejected.
		if ( inputField.value.Contains( "@" ) )
		{
			emails.Add( inputField.value );
		}

		Save();
		Quit();
	}

	void Update()
	{
		// The countdown restarts on every frame with no touches, so ShowEmails needs a touch held
		// continuously for sendThreshold seconds.
		if ( Input.touchCount == 0 )
		{
			countdown = sendThreshold;
		}

		countdown -= Time.deltaTime;


		if ( countdown < 0 )
		{
			// Pushes the countdown far out so the list is not rebuilt on every frame while the
			// touch is still held.
			countdown = 9999f;
			ShowEmails();
		}
	}

	void ShowEmails()
	{
		widget.SetActive( false );
		emailLabel.SetActive( true );

		string emailString = string.Empty;
		foreach ( string email in emails )
		{
			emailString += email + " ";
		}
		emailLabel.GetComponent<UILabel>().text = emailString;
	}

	void Send()
	{
		string emailString = string.Empty;

		foreach ( string email in emails )
		{
			emailString += email + "\n";
		}

		GmailSender sender = new GmailSender( emailAdress, password );
		sender.Send( "newsletter signups " + System.DateTime.Now.ToShortDateString(), emailString, Quit );
	}

	void Save()
	{
		string emailString = string.Empty;

		foreach ( string email in emails )
		{
			emailString += email;
			emailString += seperator;
		}
		if ( emailString.Length > 0 )
		{
			// Drops the trailing separator. For example, entries x and y become "x#y".
			emailString = emailString.Remove( emailString.Length - 1, 1 );
		}

		PlayerPrefs.SetString( emailKey, emailString );
	}

	public void Quit()
	{
		LevelLoadManager.LoadLevel( mainMenuName ); 	
	}
}
