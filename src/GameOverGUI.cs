/*
 * Drives the end-of-round panel. Show reveals it and, in survival mode, compares the round's score
 * with the stored best, then saves and reports any new best and clears the survival reward flags.
 * Hide takes the same objects down. Retry also zeroes the score and hands control back to the
 * sub-level manager. Quit, QuitNo and QuitYes form a two-layer confirmation: the level1 buttons
 * are disabled while the level2 objects are shown, and QuitYes leaves for the MainMenu scene.
 * Show, Hide and Retry read ptrSubLevelManager.survivalMode, so that manager must be assigned
 * before they run.
 */
using System;
using UnityEngine;

[Serializable]
public class GameOverGUI : MonoBehaviour
{
	public GameObject background;
	public GameObject gameOver;
	/// <summary>
	/// First-layer buttons of the panel. Quit disables them while the level2 confirmation is up,
	/// and QuitNo sets them back to normal.
	/// </summary>
	public UIButton[] level1;
	public GameObject[] level2;
	public GameObject yourScore_Font;
	public SpriteText yourScore;
	public GameObject bestScore_Font;
	public SpriteText bestScore;
	public SpriteText score;
	public SubLevelManager ptrSubLevelManager;
	public LoadingMenu loadingMenu;
	/// <summary>
	/// Key into PlayerData's per-stage best scores; Show reads it and writes it back.
	/// </summary>
	public int stageNum;
	public GameObject newRecord;
	public SpriteText reportState;
	public Score ptrScore;
	/// <summary>
	/// Sent to the score reporter object before each report of a new best.
	/// </summary>
	public string leadBoardId;

	public GameOverGUI()
	{
	}

	public virtual void Show()
	{
		if (this.ptrSubLevelManager.survivalMode)
		{
			this.yourScore_Font.active = true;
			this.bestScore_Font.active = true;
			this.yourScore.gameObject.active = true;
			this.bestScore.gameObject.active = true;
			this.yourScore.Text =  string.Empty + this.ptrScore.GetScore();
			int best = PlayerData.GetBestScore(this.stageNum);
			// The comparison is strict, so a score equal to the stored best is not a record.
			// Example: with a best of 1200, a score of 1500 shows the badge and reports 1500,
			// while a score of 1200 leaves the best at 1200 and reports nothing.
			if (best < this.ptrScore.GetScore())
			{
				if (this.newRecord != null)
				{
					this.newRecord.active = true;
				}
				if (this.reportState != null)
				{
					this.reportState.gameObject.active = true;
					this.reportState.Text = "Reporting Score...";
				}
				best = this.ptrScore.GetScore();
				// The reporter is found by name and driven by SendMessage. If no object named
				// GameCenterReportScore is in the scene, the report is skipped but the new best is
				// still saved below.
				GameObject reporter = GameObject.Find("GameCenterReportScore");
				if (reporter != null)
				{
					reporter.SendMessage("SetLeadBoardId", this.leadBoardId);
					reporter.SendMessage("ReportScore", best);
				}
			}
			this.bestScore.Text =  string.Empty + best;
			// Runs whether or not a record was set, writing back either the old best or the new
			// score.
			PlayerData.SetBestScore(this.stageNum, best);
		}
		this.background.active = true;
		this.gameOver.active = true;
		for (int i = 0; i < this.level1.Length ; i++)
		{
			this.level1[i].gameObject.active = true;
		}
		// Called on every game over, survival or not, before the survival reward flags are
		// cleared.
		PlayerData.SetCannonData();
		for (int j = 0; j < PlayerData.SurvivelReward.Length ; j++)
		{
			PlayerData.SurvivelReward[j] = false;
		}
	}

	public virtual void Hide()
	{
		if (this.ptrSubLevelManager.survivalMode)
		{
			this.yourScore_Font.active = false;
			this.bestScore_Font.active = false;
			this.yourScore.gameObject.active = false;
			this.bestScore.gameObject.active = false;
			if (this.newRecord != null)
			{
				this.newRecord.active = false;
			}
			if (this.reportState != null)
			{
				this.reportState.gameObject.active = false;
			}
		}
		this.background.active = false;
		this.gameOver.active = false;
		for (int i = 0; i < this.level1.Length ; i++)
		{
			this.level1[i].gameObject.active = false;
		}
	}

	public virtual void Retry()
	{
		if (this.ptrSubLevelManager.survivalMode)
		{
			// The score is zeroed and the on-screen counter refreshed before the panel is hidden,
			// so the next attempt starts from 0. The sub-level manager's Retry is called last,
			// once the panel is gone.
			this.ptrScore.InitScore();
			this.score.Text =  string.Empty + this.ptrScore.GetScore();
			this.yourScore_Font.active = false;
			this.bestScore_Font.active = false;
			this.yourScore.gameObject.active = false;
			this.bestScore.gameObject.active = false;
			if (this.newRecord != null)
			{
				this.newRecord.active = false;
			}
			if (this.reportState != null)
			{
				this.reportState.gameObject.active = false;
			}
		}
		this.background.active = false;
		this.gameOver.active = false;
		for (int i = 0; i < this.level1.Length ; i++)
		{
			this.level1[i].gameObject.active = false;
		}
		this.ptrSubLevelManager.Retry();
	}

	public virtual void Quit()
	{
		for (int i = 0; i < this.level1.Length ; i++)
		{
			// The first-layer buttons are disabled rather than hidden, so they stay visible under
			// the confirmation but can't be pressed.
			this.level1[i].SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		for (int j = 0; j < this.level2.Length ; j++)
		{
			this.level2[j].active = true;
		}
	}

	public virtual void QuitYes()
	{
		// Hide clears the panel and any survival widgets. The confirmation objects go next, and
		// the loading screen is shown before the scene load.
		this.Hide();
		for (int i = 0; i < this.level2.Length ; i++)
		{
			this.level2[i].gameObject.active = false;
		}
		this.loadingMenu.Loading();
		Application.LoadLevel("MainMenu");
	}

	public virtual void QuitNo()
	{
		// Undoes Quit: the confirmation is hidden and the first-layer buttons are usable again.
		for (int i = 0; i < this.level2.Length ; i++)
		{
			this.level2[i].active = false;
		}
		for (int j = 0; j < this.level1.Length ; j++)
		{
			this.level1[j].SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
	}

	public virtual void Main()
	{
	}
}
