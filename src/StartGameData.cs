/*
 * Serializable settings for one challenge: required value, time, challenge type, and completion
 * and failure delegates.
 */
using UnityEngine;
using Script.Popup;

[System.Serializable]
public class StartGameData
{
	
	public int valueRequire;
	public int time;
	public ManageChallenge.TypeChallenges typeChallenges;
	public ManageChallenge.OnCompletedChallege onCompleted;
	public ManageChallenge.OnFailedChallege onFailed;
}
