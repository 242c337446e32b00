using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts the fruit ninja score: one session a round (the first round and each round after extra
/// time), each at the multiplier that Preferences had when it began. While the doubler is on,
/// points go to its board, which pays them back doubled when it ends.
/// </summary>
public class ScoreManager : Singleton<ScoreManager>
{
    public class Session
    {
        public int Score;

        private readonly int multiplier;

        public Session(int multiplier)
        {
            this.multiplier = multiplier;
        }

        public long Value
        {
            get { return (long)Score * multiplier; }
        }

        public override string ToString()
        {
            return string.Format("{0} x {1}", Score, multiplier);
        }
    }

    [SerializeField]
    protected int amountOneFruit = 1;

    private readonly List<Session> sessions = new List<Session>();
    private Session currentSession;

    public int AmountOneFruit
    {
        get { return amountOneFruit; }
    }

    void Start()
    {
        Messenger.AddListener(Events.GAME_START, GameStart);
        Messenger.AddListener(Events.GAME_CONTINUE, GameContinue);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener(Events.GAME_START, GameStart);
        Messenger.RemoveListener(Events.GAME_CONTINUE, GameContinue);
    }

    void GameStart()
    {
        sessions.Clear();
        NewSession();
    }

    void GameContinue()
    {
        NewSession();
    }

    void NewSession()
    {
        currentSession = new Session(Singleton<Preferences>.Instance.Multiplier);
        sessions.Add(currentSession);
    }

    public void AddScore()
    {
        AddScore(AmountOneFruit);
    }

    public void AddScore(int value)
    {
        DoublerManager doublerManager = Singleton<DoublerManager>.Instance;
        if (doublerManager.IsDoublerActive)
        {
            doublerManager.AddScore(value);
            return;
        }

        currentSession.Score += value;
    }

    public void DecreaseScore()
    {
        currentSession.Score = Mathf.Max(0, currentSession.Score - AmountOneFruit);
    }

    public List<Session> GetSessions()
    {
        return sessions;
    }
}
