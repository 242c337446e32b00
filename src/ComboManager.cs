/*
 * Counts fruits cut in quick succession. Each swipe cut calls Check, which keeps a sequence open
 * and increments the counter. Update closes the sequence once 0.12 seconds pass without another
 * cut. If 3 to 6 fruits were counted, it shows a combo label at the last cut fruit's position and
 * adds the count to the score. The counter then resets.
 */
using UnityEngine;

public class ComboManager : Singleton<ComboManager>
{
    public Camera uiCamera;

    public UIRoot UIRoot;

    private string[] comboName = {"2", "3", "4", "5", "6"};

    private Vector3 lastWorldPosition;
    private int counter;
    private float timer;
    private bool startSequence;

    public void Check(FingerMotionEvent e)
    {
        Vector3 dirVector = e.Finger.DeltaPosition.normalized;

        StartSequence(dirVector, false);

        // StartSequence always leaves startSequence true, so every Check adds one to the counter
        // and restarts the 0.12-second window.
        if (startSequence)
        {
            counter++;
            timer = 0f;
        }

        lastWorldPosition = e.Selection.transform.position;
    }

    public void StartSequence(Vector3 direction, bool force)
    {
        if (!startSequence || force)
        {
            startSequence = true;
            timer = 0f;
            return;
        }
        timer = 0f;
    }

    void Update()
    {
        if (!startSequence)
            return;

        timer += Time.deltaTime;
        if (timer >= 0.12f)
        {
            timer = 0f;
            startSequence = false;
            // Runs of 1 or 2 cuts, or more than 6, end silently with no label and no extra score.
            if (counter >= 3 && counter <= 6)
            {
                CreateCombo();
                Singleton<ScoreManager>.Instance.AddScore(counter);
            }
            counter = 0;
        }
    }

    public void CreateCombo()
    {
        AudioManager.PlaySound(Const.SOUND_COMBO);
        // When reached from Update, counter is 3 to 6, so index counter - 2 picks the pool names
        // "3" to "6". For example, four cuts spawn "4".
        Transform comboTransform = PathologicalGames.PoolManager.Pools[Const.UI].Spawn(comboName[counter - 2]);
        comboTransform.localScale = Vector3.one;
        comboTransform.position = Utils.World2UI(lastWorldPosition, UIRoot.manualHeight);
    }
}
