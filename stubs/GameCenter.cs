// Stand-in for the leaderboard plugin's reporter on the "GameCenterReportScore" object: a sign-in
// and leaderboard service, not rebuilt. It says on standard output what was asked of it.
using UnityEngine;

public class GameCenterReportScore : MonoBehaviour
{
	public void SetLeadBoardId(string id) { System.Console.WriteLine("GameCenter: leaderboard " + id); }

	public void ReportScore(int score) { System.Console.WriteLine("GameCenter: score " + score + " reported"); }
}
