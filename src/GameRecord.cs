/*
 * Counts a player's plays, boost uses and recoveries in obscured integers, all starting at zero.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class GameRecord
{
    public ObscuredInt gamePlayCount;//遊んだ回数
    public ObscuredInt boostCount;//ブーストを使った回数
    public ObscuredInt recoveryCount;//復活した回数

    public GameRecord()
    {
        gamePlayCount = 0;
        boostCount = 0;
        recoveryCount = 0;
    }
}
