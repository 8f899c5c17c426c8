using System.Collections;
using UnityEngine;
namespace CoverShooter
{
	public class ResetOnDeath : MonoBehaviour 
	{
		private bool reseted;
		
		public void OnDead ()
		{
			// Only the owning client acts. The first death of the local player starts the end
			// sequence; later calls show the banner and the end screen's hide button.
			if (GetComponent<PhotonView>().isMine)
			{
				if (!reseted) {
					reseted = true;
					if (GetComponent<CharacterMotor>().isMyPlayer)
					StartCoroutine (delayedEnd ());
				} else if (GetComponent<CharacterMotor>().isMyPlayer) {
					AdScript.ShowBanner ();
					FindObjectOfType<GuiManager> ().EndScreenHider ();
				}
			}
		}
		
		/// <summary>
		/// Hides the reset and menu buttons, then shows the end screen after 3 s and sets the
		/// showAds preference.
		/// </summary>
		private IEnumerator delayedEnd ()
		{
			
			yield return new WaitForEndOfFrame ();
			Debug.LogError ("mentor");
			if (!GetComponent<CharacterMotor>().IsAlive)
			{
				AdScript.ShowBanner();
			}
			FindObjectOfType<GuiManager> ().ResetButton.SetActive (false);
			FindObjectOfType<GuiManager> ().MenuButton.SetActive (false);
			yield return new WaitForSeconds (3);
			FindObjectOfType<GuiManager> ().ShowEndScreen ();
			PlayerPrefs.SetInt ("showAds",1);
		}
	}
}
