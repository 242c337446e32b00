/*
 * Draws win feedback on the reels. It produces animated pay lines that run through the cards out
 * to both edges of the clip panel, square frames around winning cards, and card animations.
 * Callers receive actions: ShowAllLinesAction draws every displayable line at once for
 * showLineTime, and ShowSingleLineAction draws one line with framed cards or, for special lines,
 * only animates the cards. Lines are taken from a pool created in Awake, and each action frees
 * what it drew when its time ends or when Terminate is called. Initialize must supply the
 * DiamondsController before an experience line is shown as special.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WinVisualiser : MonoBehaviour
{
    private enum ShowLineMode
    {
        FromLeftToRight,
        FromRightToLeft
    }

    [SerializeField]
    protected float drawLineTime = 4f;

    [SerializeField]
    protected float showFreezeLineTime = 5f;

    [SerializeField]
    protected float showLineTime = 5f;

    /// <summary>
    /// Card half-width in local units before scaling; FrameSize multiplies it by the world x scale.
    /// </summary>
    [SerializeField]
    protected float cardSize = 152f;

    [SerializeField]
    protected Line cardFrameLinePrefab;

    [SerializeField]
    protected UIPanel clipPanel;

    [SerializeField]
    protected Line payLinePrefabLeft;

    [SerializeField]
    protected Line payLinePrefabRight;

    [SerializeField]
    protected SlotsController slotsController;

    private ClipPanelInformation clipInformation;
    private DiamondsController diamondsController;
    /// <summary>
    /// Computed once on first read, so later scale changes are not reflected.
    /// </summary>
    private float? frameSize;
    private Pool<Line> linesPool;

    public float FrameSize
    {
        get
        {
            if (frameSize == null)
                frameSize = (transform.lossyScale.x * cardSize);
            return frameSize.Value;
        }
    }

    private ClipPanelInformation ClipInformation
    {
        get
        {
            // The result is the clip panel's horizontal centre and half width in world space,
            // worked out once. Example: region x 0 and width 1000, scale 0.002 and panel at x 0.5
            // give centre 0.5 and half size 1, so lines reach from -0.5 to 1.5.
            if (clipInformation == null)
            {
                Vector4 clipRegion = clipPanel.baseClipRegion;
                Vector3 scale = clipPanel.cachedTransform.lossyScale;
                float center =
                    clipRegion.x*scale.x +
                    clipPanel.cachedTransform.position.x;
                float halfSize = clipRegion.z*scale.x / 2;

                clipInformation = new ClipPanelInformation
                {
                    center = center,
                    halfSize = halfSize
                };
            }
            return clipInformation;
        }
    }

    protected void Awake()
    {
        linesPool = new Pool<Line>(50);
    }

    public static bool NeedToShowLine(GameLogic.GameWinRecord winRecord)
    {
        // Experience and free-spin wins, and records with fewer than two cells, are never drawn as
        // lines.
        if (winRecord.type == GameLogic.GameTypeWin.wtExperience || winRecord.type == GameLogic.GameTypeWin.wtFreespin || winRecord.cells.Length < 2)
            return false;
        return true;
    }

    public ShowAllLinesAction GetShowAllLinesAction(SpinResult spinResult)
    {
        List<GameLogic.GameWinRecord> gameWinRecords = GetPayLinesWithoutFreeSpins(spinResult.AllSimpleLines);
        // With zero or one displayable line this returns null, so callers must handle a missing
        // action.
        if (gameWinRecords.Count > 1)
        {
            return new ShowAllLinesAction(this, showLineTime, gameWinRecords);
        }
        return null;
    }

    public ExecutingAction GetShowSingleLineAction(GameLogic.GameWinRecord winRecord, bool hide)
    {
        return new ShowSingleLineAction(this, showLineTime, winRecord, hide, true);
    }

    public ExecutingAction GetShowSpecialLineAction(GameLogic.GameWinRecord winRecord)
    {
        // Special lines always hide afterwards and never draw a pay line; they only animate cards.
        return new ShowSingleLineAction(this, showLineTime, winRecord, true, false);
    }

    public void Initialize(DiamondsController diamonds)
    {
        diamondsController = diamonds;
    }

    private Line AnimateCardFrame(Vector3[] positions, float time)
    {
        Line line = linesPool.GetObject(cardFrameLinePrefab.gameObject, gameObject);
        line.Draw(positions, time);
        return line;
    }

    private Line AnimateLine(Vector3[] positions, float time, ShowLineMode mode)
    {
        GameObject payLinePrefab = GetPayLinePrefab(mode);
        Line line = linesPool.GetObject(payLinePrefab, gameObject);
        line.Draw(positions, time);
        return line;
    }

    private List<Vector3> GetLinePositions(IList<Card> cards)
    {
        // For n cards this builds n+2 points: an extra point at the panel's left edge at the first
        // card's height and one at the right edge at the last card's height. An empty list throws
        // at cards[0].
        List<Vector3> positions = new List<Vector3>(cards.Count);
        Vector3 first = cards[0].CachedTransform.position;
        first.x = ClipInformation.center - ClipInformation.halfSize;
        positions.Add(first);
        foreach (Card card in cards)
        {
            positions.Add(card.CachedTransform.position);
        }
        Vector3 last = cards[cards.Count - 1].CachedTransform.position;
        last.x = ClipInformation.center + ClipInformation.halfSize;
        positions.Add(last);
        return positions;
    }

    private GameObject GetPayLinePrefab(ShowLineMode mode)
    {
        switch (mode)
        {
            case ShowLineMode.FromLeftToRight:
                return payLinePrefabLeft.gameObject;
            case ShowLineMode.FromRightToLeft:
                return payLinePrefabRight.gameObject;
            default:
                throw new ArgumentOutOfRangeException("mode");
        }
    }

    private List<GameLogic.GameWinRecord> GetPayLinesWithoutFreeSpins(IEnumerable<GameLogic.GameWinRecord> allPayLines)
    {
        List<GameLogic.GameWinRecord> withoutFreeSpins = new List<GameLogic.GameWinRecord>();
        foreach (GameLogic.GameWinRecord payLine in allPayLines)
        {
            if (NeedToShowLine(payLine))
            {
                withoutFreeSpins.Add(payLine);
            }
        }
        return withoutFreeSpins;
    }

    private List<Card> GetWinCards(IEnumerable<GameLogic.GameWinCellRecord> indexes)
    {
        List<Card> cards = new List<Card>();
        foreach (GameLogic.GameWinCellRecord index in indexes)
        {
            // Only cells flagged as winning are returned, so non-winning cells on the same line
            // are not animated or framed.
            if (index.win)
            {
                Card card = slotsController.GetCard(index);
                cards.Add(card);
            }
        }
        return cards;
    }

    private Line ShowPayLine(GameLogic.GameWinCellRecord[] indexes, ShowLineMode mode)
    {
        // GetCards is given every cell of the record, so the line passes through winning and
        // non-winning cells alike.
        IList<Card> cards = slotsController.GetCards(indexes);
        List<Vector3> linePositions = GetLinePositions(cards);
        return AnimateLine(linePositions.ToArray(), drawLineTime, mode);
    }

    #region Nested type: ClipPanelInformation

    private class ClipPanelInformation
    {
        public float center;
        public float halfSize;
    }

    #endregion

    #region Nested type: ShowAllLinesAction

    public class ShowAllLinesAction : CoroutineAction, ITerminated
    {
        private readonly IEnumerable<GameLogic.GameWinRecord> allPayLines;
        private readonly float time;
        private readonly WinVisualiser winVisualiser;
        private List<Line> lines;
        private bool terminated;

        public ShowAllLinesAction(WinVisualiser winVisualiser, float time, IEnumerable<GameLogic.GameWinRecord> allPayLines)
            : base(winVisualiser)
        {
            this.winVisualiser = winVisualiser;
            this.time = time;
            this.allPayLines = allPayLines;
            // Only the coroutine is built here; nothing is drawn until it runs.
            coroutine = ShowAllLinesCoroutine();
        }

        #region ITerminated Members

        public void Terminate()
        {
            // StopAllCoroutines stops every coroutine on the visualiser, including those of other
            // actions that share it.
            winVisualiser.StopAllCoroutines();
            HideAllLines();
            terminated = true;
        }

        #endregion

        private List<Line> CreatePayLines(IEnumerable<GameLogic.GameWinRecord> gameWinRecords)
        {
            lines = new List<Line>();
            foreach (GameLogic.GameWinRecord record in gameWinRecords)
            {
                // One-cell records are skipped here as well, because the constructor is public and
                // may be given unfiltered records.
                if (record.cells.Length > 1)
                {
                    // Every line in this mode is drawn left to right, whatever its lineSide.
                    Line line = winVisualiser.ShowPayLine(record.cells, ShowLineMode.FromLeftToRight);
                    lines.Add(line);
                }
            }
            return lines;
        }

        private void HideAllLines()
        {
            foreach (Line line in lines)
            {
                line.Free();
            }
            lines.Clear();
        }

        private IEnumerator ShowAllLinesCoroutine()
        {
            // If Terminate ran before the coroutine started, nothing is drawn.
            if (!terminated)
            {
                lines = CreatePayLines(allPayLines);
                yield return new WaitForSeconds(time);
                // After the wait, the lines are hidden only if Terminate has not already freed
                // them.
                if (!terminated)
                {
                    HideAllLines();
                }
            }
        }
    }

    #endregion

    #region Nested type: ShowSingleLineAction

    public class ShowSingleLineAction : CoroutineAction, ITerminated
    {
        private readonly List<Line> cardFrames;
        private readonly float time;
        private readonly GameLogic.GameWinRecord winRecord;
        private readonly WinVisualiser winVisualiser;
        private List<Card> animatedCards;
        private Line line;
        private bool terminated;

        public ShowSingleLineAction(WinVisualiser winVisualiser, float time, GameLogic.GameWinRecord winRecord, bool hide, bool drawLine)
            : base(winVisualiser)
        {
            this.winVisualiser = winVisualiser;
            this.winRecord = winRecord;
            this.time = time;
            // drawLine selects between the normal and special coroutines, and hide decides whether
            // the line and frames are cleared after the wait.
            coroutine = drawLine ? ShowSingleLineCoroutine(hide) : ShowSpecialSingleLineCoroutine();
            cardFrames = new List<Line>();
        }

        #region ITerminated Members

        public void Terminate()
        {
            winVisualiser.StopAllCoroutines();
            if (line != null)
                line.Free();
            // Stops the card animations and frees every frame, even when the coroutine kept them
            // because hide was false.
            AnimateCards(animatedCards, false, true);
            terminated = true;
        }

        #endregion

        private void AnimateCards(IEnumerable<Card> cards, bool animated, bool drawFrame)
        {
            // When animated and drawFrame are both true, each card gets a closed five-point square
            // of side 2×FrameSize drawn over 0.5 s. When animated is false and drawFrame is true,
            // all frames are freed; otherwise the frames are left in place.
            foreach (Card card in cards)
            {
                card.Animated = animated;
                if (animated && drawFrame)
                {
                    Vector3 cardPosition = card.CachedTransform.position;
                    float frameSize = winVisualiser.FrameSize;
                    Vector3[] positions = new[]
                        {
                            cardPosition + new Vector3(-frameSize, frameSize, 0), // LEFT TOP
                            cardPosition + new Vector3(frameSize, frameSize, 0), // RIGHT TOP
                            cardPosition + new Vector3(frameSize, -frameSize, 0), // RIGHT BOTTOM
                            cardPosition + new Vector3(-frameSize, -frameSize, 0), // LEFT BOTTOM
                            cardPosition + new Vector3(-frameSize, frameSize, 0) // LEFT TOP
                        };
                    cardFrames.Add(winVisualiser.AnimateCardFrame(positions, 0.5f));
                }
            }
            if (!animated && drawFrame)
            {
                foreach (Line frame in cardFrames)
                {
                    frame.Free();
                }
                cardFrames.Clear();
            }
        }

        private IEnumerator ShowSingleLineCoroutine(bool hide)
        {
            if (!terminated)
            {
                // Lines reported on the right side are drawn from right to left.
                ShowLineMode mode = winRecord.lineSide == GameLogic.GameWinSideLine.slRight
                                        ? ShowLineMode.FromRightToLeft
                                        : ShowLineMode.FromLeftToRight;
                line = winVisualiser.ShowPayLine(winRecord.cells, mode);
                animatedCards = winVisualiser.GetWinCards(winRecord.cells);
                AnimateCards(animatedCards, true, true);

                yield return new WaitForSeconds(time);

                if (!terminated)
                {
                    if (hide && line != null)
                    {
                        line.Free();
                        line = null;
                    }

                    // With hide false the line and frames stay on screen and only the card
                    // animation stops; Terminate frees them later.
                    AnimateCards(animatedCards, false, hide);
                }
            }
        }

        private IEnumerator ShowSpecialSingleLineCoroutine()
        {
            if (!terminated)
            {
                // Experience wins also trigger the diamond animations, which relies on Initialize
                // having been called.
                if (winRecord.type == GameLogic.GameTypeWin.wtExperience)
                {
                    winVisualiser.diamondsController.ShowCardsAnimations(winRecord);
                }
                animatedCards = winVisualiser.GetWinCards(winRecord.cells);
                // Special lines animate their cards without drawing frames, so the matching stop
                // call does not free any frames.
                AnimateCards(animatedCards, true, false);

                yield return new WaitForSeconds(time);

                if (!terminated)
                {
                    AnimateCards(animatedCards, false, false);
                }
            }
        }
    }

    #endregion
}
