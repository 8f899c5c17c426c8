/*
 * A potion UI button. Refresh shows a multiplier based on the player's Potion count. Use dims the
 * icon and drains the background fill while the player is giant, then hides the button. The
 * tutorial text is shown only the first time the button is enabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CoverShooter;

public class PotionButton : MonoBehaviour {
    [SerializeField]
    Image BG;
    [SerializeField]
    Image Sprite;
    [SerializeField]
    Text Text;
    [SerializeField]
    GameObject TutorialText;

    public void Refresh() {
        // For example, a Potion count of 3 gives 1 + 1.5, shown as 2.50.
        Text.text = (1 + CharacterMotor.myPlayer.Potion * 0.5f).ToString("F2");
    }

    public void Use() {
        StartCoroutine(_Use());
    }

    IEnumerator _Use() {
        var time = Time.time;
        var color = Sprite.color;
        color.a = 0.8f;
        Sprite.color = color;
        while (CharacterMotor.myPlayer.isGigant) {
            // The fill falls linearly over ten seconds, but the loop ends when isGigant clears,
            // not when the timer runs out.
            BG.fillAmount = 1 - (Time.time - time) / 10;
            yield return new WaitForEndOfFrame();
        }
        color = Sprite.color;
        color.a = 1;
        Sprite.color = color;
        gameObject.SetActive(false);
    }

    void OnEnable() {
        BG.fillAmount = 1;
        if (SaveSystem.HasKey("PotionTut")) {
            Destroy(TutorialText);
        } else {
            SaveSystem.SetInt("PotionTut", 1);
            TutorialText.SetActive(true);
        }
    }
}
