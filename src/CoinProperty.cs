/*
 * Holds a coin's value, which is reset to 1 whenever the component is disabled.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class CoinProperty : MonoBehaviour {
	public int coinNum;
	
	void OnDisable()
	{
		coinNum = 1;
	}
}
