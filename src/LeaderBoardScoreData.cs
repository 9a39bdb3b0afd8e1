/*
 * Holds one leaderboard entry as strings and converts rank and score to numbers on request.
 */
using UnityEngine;

public class LeaderBoardScoreData {
	//--------------------------------------
	//  PUBLIC METHODS
	//--------------------------------------

    public string leaderBoardId;
    public string rank;
    public string leaderBoardScore;
    

	/// <summary>
	/// Convert parses with the current culture; text that is not a number throws FormatException,
	/// while a null string gives 0.
	/// </summary>
	public float GetFloatScore() {
		return System.Convert.ToSingle(leaderBoardScore);
	}

	public int GetIntScore() {
		return System.Convert.ToInt32(leaderBoardScore);
	}	

	public int GetRank() {
		return System.Convert.ToInt32(rank);
	}

}
