/*
 * Shows a player count that Add and Del update.
 */
using UnityEngine;
using UnityEngine.UI;
using CoverShooter;

public class PlayerCounterGui : MonoBehaviour {
    public int count;

	public bool win;
	
    [SerializeField]
    Text text;

    public void Add() {
        count++;
        text.text = count.ToString();
    }

    public void Del() {
        count--;
        text.text = count.ToString();
		// When fewer than two remain, the local player is marked as the winner if still alive.
		// ResetOnDeath.OnDead runs either way, and win stops it from repeating.
		if (count < 2 && CharacterMotor.myPlayerT && !win) {
            if (CharacterMotor.myPlayer.GetComponent<CharacterMotor>().IsAlive) {
                win = true;
            }
            CharacterMotor.myPlayerT.GetComponent<ResetOnDeath>().OnDead();
        }
    }
}
