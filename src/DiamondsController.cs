/*
 * Shows diamond rewards on the slot screen. After Initialize hands it the Diamonds model, it
 * animates diamonds from winning cards or from the spin button, then plays the sound and particle
 * FX, finishes the model's pending operation and refreshes the progress bar and level label.
 * CheckNewLevel shows the level popup once per level by storing the last shown level in
 * PersistenceManager, and sends two analytics events. Initialize must run before any other public
 * method, because they all read the diamonds field.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;

public class DiamondsController : MonoBehaviour
{
    [SerializeField]
    protected float animationDuration;

    [SerializeField]
    protected float delayBeforeFX;

    [SerializeField]
    protected DiamondsAnimation diamondsAnimation;

    [SerializeField]
    protected DiamondsAnimationsRow[] diamondsAnimationsRows;

    [SerializeField]
    protected ParticleSystem diamondsFX;

    [SerializeField]
    protected UILabel levelLabel;

    [SerializeField]
    protected DiamondsProgressBar progressBar;

    private Diamonds diamonds;

    private LevelPopup levelPopup;

    public bool CheckNewLevel()
	{
		// The popup shows only when the model reports a level-up and the stored level differs from
		// the current one; the stored value defaults to 1, so level 1 counts as already shown.
		if (diamonds.IsMoveToNextLevel && !(IsPopupWasShown(diamonds.CurrentLevel)))
		{
			levelPopup.Show(diamonds);
			// The level is saved right away, so the popup does not come back for the same level
			// after a restart.
			PersistenceManager.SetInt("LevepPopupWasShown", diamonds.CurrentLevel);
			PersistenceManager.Save();
			int day = GameContext.GameLogic.Day;
			SlibBridge.SendAfEvent(string.Format("level_{0}_day_{1}", diamonds.CurrentLevel, day), string.Empty);
			SlibBridge.SendEvent(string.Format("Level_{0}", diamonds.CurrentLevel), 0L);
			return true;
		}
		return false;
	}

	private bool IsPopupWasShown(int level)
	{
		int shownLevel = PersistenceManager.GetInt("LevepPopupWasShown", 1);
		if (shownLevel != level)
		{
			return false;
		}
		return true;
	}

    public void Initialize(Diamonds diamondsLogic)
    {
        diamonds = diamondsLogic;
        progressBar.Initialize(diamonds);
        levelPopup = BaseGenericSingleton<PopupsManager>.Instance.inGamePopups.levelPopup;
        SetLevelLabel();
    }

    public void ShowCardsAnimations(GameLogic.GameWinRecord gameWinRecord)
    {
        StartCoroutine(ShowCardsAnimationsCoroutine(gameWinRecord));
    }

    public void ShowDiamondsMovingFromSpinButton(GameLogic.GameWinRecord experienceForSpinLine)
    {
        // Nothing happens for a null record or for a value of zero or below.
        if (experienceForSpinLine != null && experienceForSpinLine.value > 0)
        {
            StartCoroutine(ShowMovingFromSpinCoroutine());
        }
    }

    public void UpdateView()
    {
        progressBar.UpdateView();
        SetLevelLabel();
    }
    
    private void SetLevelLabel()
    {
        levelLabel.text = diamonds.CurrentLevel.ToString(CultureInfo.InvariantCulture);
    }

    private IEnumerator ShowCardsAnimationsCoroutine(GameLogic.GameWinRecord gameWinRecord)
    {
        // An id of zero or below means no operation was started; the animations and FX are
        // skipped, but the view is still refreshed.
        int id = diamonds.StartExpFromCards();
        if (id > 0)
        {
            float animationRate = diamonds.RateForDiamond;

            foreach (var cell in gameWinRecord.cells)
            {
                if (cell.win)
                {
                    // Rows are flipped: cell row 0 maps to animation row 2 (2 - 0), and row 2 maps
                    // to row 0. This needs cell rows 0 to 2 and at least three animation rows.
                    diamondsAnimationsRows[2 - cell.row].cardsAnimations[cell.col].Show(animationRate);
                }
            }

            yield return new WaitForSeconds(delayBeforeFX);

            AudioManager.PlaySound("exp-appear");
            diamondsFX.Play(true);
            // The operation is finished only after the FX delay, so UpdateView below reads the
            // model after the change.
            diamonds.FinishOperation(id);
        } 

        UpdateView();
    }

    private IEnumerator ShowMovingFromSpinCoroutine()
    {
        int id = diamonds.StartExpFromSpin();
        if (id > 0)
        {
            float animationRate = diamonds.RateForSpin;
            diamondsAnimation.Show(animationRate);
            yield return new WaitForSeconds(delayBeforeFX);
            AudioManager.PlaySound("exp-appear");
            diamondsFX.Play(true);
            diamonds.FinishOperation(id);
            UpdateView();
            // This trailing wait triggers nothing else; it only keeps the coroutine running for
            // animationDuration.
            yield return new WaitForSeconds(animationDuration);
        }
    }
}
