/*
 * Wraps GameManager for the Unity client. The constructor wires the manager to configs loaded from
 * Unity Resources and to profiles stored through PersistenceManager, then builds the Fee, Bet,
 * Coins and Diamonds helpers that share it. Spin drives one turn and packs the grid, the wins and
 * the special lines into a SpinResult, while the other members expose manager state. MinigamesMode
 * and the launch day are persisted alongside the manager save.
 */
using GameLogic;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class GameLogicWrapper
{
  protected readonly GameManager manager;
  private MinigamesMode minigamesMode;

  public GameLogicWrapper(GameLogicList gameLogic)
  {
    this.manager = new GameManager(new GameLogicWrapper.UnityConfigProfider());
    // The one-time session conversion runs before any game logic is selected.
    this.CheckRij();
    this.manager.setGameLogic(gameLogic);
    this.Fee = new GameFeeAsync(this.manager);
    this.Bet = new Bet(this.manager);
    // Coins and Diamonds receive the same Fee instance the wrapper exposes.
    this.Coins = new Coins(this.manager, this.Fee);
    this.Diamonds = new Diamonds(this.manager, this.Fee);
    this.CurrentGameLogic = gameLogic;
    this.InitializeLaunchDay();
    SlibBridge.SendAfEvent(string.Format("launch_day_{0}", this.Day), string.Empty);
    // Assigning through the setter reapplies the stored mode to the manager and saves it; an
    // unknown stored value throws.
    this.MinigamesMode = (MinigamesMode) PersistenceManager.GetInt("CurrentMinigamesMode", 0);
  }

  public event Action MinigamesModeChanged;

  public event Action SpinFinished;

  public long MaxBet => this.Bet.MaxBet;

  public Bet Bet { get; private set; }

  public Coins Coins { get; private set; }

  public GameLogicList CurrentGameLogic { get; private set; }

  public int CurrentLevel => this.Diamonds.CurrentLevel;

  /// <summary>
  /// Counts whole UTC days since first launch, plus one; e.g. 36 hours after launch gives Day 2.
  /// </summary>
  public int Day => (DateTime.UtcNow - this.LaunchDay).Days + 1;

  public Diamonds Diamonds { get; private set; }

  public GameFeeAsync Fee { get; set; }

  public int FreeSpinsCount => this.manager.leftSpin();

  public GameState GameMode => this.manager.getCurrentState();

  public bool IsEnteringToFreeSpinMode => this.GameMode == GameState.gsBasic && this.NextGameMode == GameState.gsFreespin;

  public bool IsExitingFromFreeSpinMode => this.NextGameMode == GameState.gsBasic && this.GameMode == GameState.gsFreespin;

  public long LastAdvertiserCoins { get; private set; }

  public DateTime LaunchDay { get; private set; }

  /// <summary>
  /// The setter always pushes the mode to the manager and persists it, even when the mode is
  /// unchanged, but raises MinigamesModeChanged only on an actual change. Coins, Ad and AdAndCoins
  /// map to 0.0, 0.8 and 0.5.
  /// </summary>
  public MinigamesMode MinigamesMode
  {
    get => this.minigamesMode;
    set
    {
      switch (value)
      {
        case MinigamesMode.Coins:
          this.manager.setUserDistribAdvertiseOrCoins(0.0);
          break;
        case MinigamesMode.Ad:
          this.manager.setUserDistribAdvertiseOrCoins(0.8);
          break;
        case MinigamesMode.AdAndCoins:
          this.manager.setUserDistribAdvertiseOrCoins(0.5);
          break;
        default:
          // Throws before anything is saved.
          throw new ArgumentOutOfRangeException(nameof (minigamesMode));
      }
      this.manager.save();
      PersistenceManager.SetInt("CurrentMinigamesMode", (int) value);
      PersistenceManager.Save();
      if (this.minigamesMode == value)
        return;
      this.minigamesMode = value;
      this.OnMinigamesModeChanged();
    }
  }

  public int Multiplier => this.manager.getCurrentMultipier();

  public GameState NextGameMode => this.manager.getNextState();

  public SpinResult SpinResult { get; private set; }

  public long SubTotalWin => this.manager.getSubTotalWin();

  public int Turn => this.manager.getCurrentTurn();

  public int[] WheelOfFortune => this.manager.exp.wheel_of_fortune;

  /// <summary>
  /// A spin that the previous turn left continuous is always allowed without checking coins.
  /// Otherwise the bet is adjusted first, and the spin is refused when is_DescreaseCoins reports
  /// true.
  /// </summary>
  public bool CheckSpinOpportunity()
  {
    if (this.SpinResult != null && this.SpinResult.ContinuousSpin)
      return true;
    this.SetBet();
    return !this.manager.is_DescreaseCoins();
  }

  public SlotColumn[] GetRoller()
  {
    // The manager grid is [row][column]; this transposes it into one SlotColumn per column, e.g. 3
    // rows by 5 columns become 5 columns of 3 rows.
    int[][] roller = this.manager.getRoller();
    int col = this.manager.getCol();
    int row = this.manager.getRow();
    SlotColumn[] columns = new SlotColumn[col];
    for (int index = 0; index < col; ++index)
      columns[index] = new SlotColumn(row);
    for (int rowIndex = 0; rowIndex < row; ++rowIndex)
    {
      for (int columnIndex = 0; columnIndex < col; ++columnIndex)
        columns[columnIndex].Rows[rowIndex] = roller[rowIndex][columnIndex];
    }
    return columns;
  }

  public bool IsFreeze(int col, int row) => this.manager.is_freeze(col, row);

  public void ResetFee() => this.Fee.reset();

  public void SetGameLogic(GameLogicList gameLogic)
  {
    this.manager.setGameLogic(gameLogic);
    this.CurrentGameLogic = gameLogic;
  }

  /// <summary>
  /// Advertising is prepared and fees are readied before the turn, and coins are settled after it.
  /// The SpinResult is built from manager state before AfterSpinLogicInitialization adjusts the bet
  /// and advertiser state; the save and the SpinFinished event come last.
  /// </summary>
  public SpinResult Spin()
  {
    this.PreloadAdvertise();
    this.Fee.beforeTurn();
    // turn returning false marks the spin as continuous.
    bool continuousSpin = !this.manager.turn();
    this.Coins.ProcessTurn();
    this.SpinResult = this.InitializeSpinResult();
    this.SpinResult.CurrentGameLogic = this.CurrentGameLogic;
    this.SpinResult.ContinuousSpin = continuousSpin;
    this.AfterSpinLogicInitialization();
    this.manager.save();
    this.OnSpinFinished();
    return this.SpinResult;
  }

  protected void OnMinigamesModeChanged()
  {
    Action minigamesModeChanged = this.MinigamesModeChanged;
    if (minigamesModeChanged == null)
      return;
    minigamesModeChanged();
  }

  private void AfterSpinLogicInitialization()
  {
    this.SetBet();
    if (!this.manager.isAdvertiser())
      return;
    this.manager.RestoreFromAdvertiser();
  }

  /// <summary>
  /// Runs convert_session_rij once per install. Any exception is swallowed and the flag is still
  /// set, so the conversion is never retried.
  /// </summary>
  private void CheckRij()
  {
    if (PersistenceManager.GetInt("CheckRij", 0) != 0)
      return;
    try
    {
      this.manager.convert_session_rij();
    }
    catch
    {
    }
    PersistenceManager.SetInt("CheckRij", 1);
    PersistenceManager.Save();
  }

  private GameTotalWinRecord ConvertToWinRecord(GameWinRecord gameWinRecord)
  {
    return new GameTotalWinRecord()
    {
      classWin = gameWinRecord.classWin,
      type = gameWinRecord.type,
      value = gameWinRecord.value
    };
  }

  /// <summary>
  /// Returns an empty list when the manager has no totals. Otherwise it first adds at most one
  /// record each for the first five-of-a-kind, free-spin and advertise entries of the detailed
  /// list, so two five-of-a-kind lines contribute only the first. It then appends every total.
  /// </summary>
  private List<GameTotalWinRecord> GetWins()
  {
    List<GameTotalWinRecord> wins = new List<GameTotalWinRecord>();
    if (this.manager.getTotalWin().Count > 0)
    {
      bool fiveOfKindAdded = false;
      bool freeSpinAdded = false;
      bool advertiseAdded = false;
      foreach (GameWinRecord gameWinRecord in this.manager.getListWin())
      {
        if (!fiveOfKindAdded && gameWinRecord.classWin == GameClassWin.cw5OfKind)
        {
          GameTotalWinRecord winRecord = this.ConvertToWinRecord(gameWinRecord);
          wins.Add(winRecord);
          fiveOfKindAdded = true;
        }
        if (!freeSpinAdded && gameWinRecord.classWin == GameClassWin.cwFreeSpin)
        {
          GameTotalWinRecord winRecord = this.ConvertToWinRecord(gameWinRecord);
          wins.Add(winRecord);
          freeSpinAdded = true;
        }
        if (!advertiseAdded && gameWinRecord.classWin == GameClassWin.cwAdvertise)
        {
          GameTotalWinRecord winRecord = this.ConvertToWinRecord(gameWinRecord);
          wins.Add(winRecord);
          advertiseAdded = true;
        }
      }
      foreach (GameTotalWinRecord total in this.manager.getTotalWin())
        wins.Add(total);
    }
    return wins;
  }

  /// <summary>
  /// The first run stores the current UTC time in invariant format; an unparseable stored value
  /// falls back to now without being overwritten.
  /// </summary>
  private void InitializeLaunchDay()
  {
    DateTime utcNow = DateTime.UtcNow;
    DateTime result;
    string savedLaunchDay = PersistenceManager.GetString("LaunchDay", string.Empty);
    if (savedLaunchDay == string.Empty)
    {
      result = utcNow;
      PersistenceManager.SetString("LaunchDay", utcNow.ToString(CultureInfo.InvariantCulture));
    }
    else if (!DateTime.TryParse(savedLaunchDay, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
      result = utcNow;
    this.LaunchDay = result;
  }

  private SpinResult InitializeSpinResult()
  {
    SpinResult spinResult = new SpinResult()
    {
      Columns = this.GetRoller(),
      TotalWin = this.GetWins(),
      NeedToPlayDramaticAnimation = this.NeedToPlayDramaticAnimation(),
      ColumnNumberWithSecondScatter = this.manager.getDramaticRoll()
    };
    spinResult.InitializeLines(this.manager.getListWin());
    spinResult.InitializeFreezeLine(this.manager);
    return spinResult;
  }

  /// <summary>
  /// The animation is off for -1 and for the last column; e.g. with 5 columns, index 3 plays and
  /// index 4 does not.
  /// </summary>
  private bool NeedToPlayDramaticAnimation()
  {
    int dramaticRoll = this.manager.getDramaticRoll();
    return dramaticRoll != -1 && dramaticRoll < this.manager.getCol() - 1;
  }

  private void OnSpinFinished()
  {
    Action spinFinished = this.SpinFinished;
    if (spinFinished == null)
      return;
    spinFinished();
  }

  /// <summary>
  /// Acts only when the manager asks for advertising, and LastAdvertiserCoins is updated only then.
  /// A positive coin amount schedules the next advertiser at once; otherwise that waits until
  /// SlibBridge reports sync data ready.
  /// </summary>
  private void PreloadAdvertise()
  {
    if (!this.manager.isNeedAdvertiser())
      return;
    this.LastAdvertiserCoins = this.manager.isNeedAdvertiserCoins();
    if (this.LastAdvertiserCoins > 0L)
    {
      this.manager.SetNextAdvertiser();
    }
    else
    {
      if (!BaseGenericSingleton<SlibBridge>.Instance.IsSyncDataReady(true, false))
        return;
      this.manager.SetNextAdvertiser();
    }
  }

  private void SetBet()
  {
    if (!this.manager.is_DescreaseCoins())
      return;
    this.manager.getMaxAllowedBetValue();
  }

  /// <summary>
  /// Config files are TextAssets under config/ in Resources, and a missing file gives null; both
  /// GetConfigByName overloads also send a failure event with code 110. Profiles are kept as base64
  /// strings under the session name.
  /// </summary>
  public class UnityConfigProfider : IIOService
  {
    public MemoryStream GetDebugConfigByName(string name) => this.GetConfig("config/" + name);

    public MemoryStream GetConfigByName(string name)
    {
      MemoryStream config = this.GetConfig("config/" + name);
      if (config == null)
        SlibBridge.SendEvent("Failed to load configuration file", 110L);
      return config;
    }

    public MemoryStream GetConfigByName(string path, string name)
    {
      MemoryStream config = this.GetConfig("config/" + path + "/" + name);
      if (config == null)
        SlibBridge.SendEvent("Failed to load configuration file", 110L);
      return config;
    }

    public MemoryStream GetProfile(string sessionName)
    {
      string profile = PersistenceManager.GetString(sessionName, null);
      // A missing or empty stored profile yields null instead of an empty stream.
      return !string.IsNullOrEmpty(profile) ? new MemoryStream(Convert.FromBase64String(profile)) : null;
    }

    public void SaveProfile(MemoryStream fs, string sessionName)
    {
      // ToArray copies the whole stream regardless of its position.
      string base64String = Convert.ToBase64String(fs.ToArray());
      PersistenceManager.SetString(sessionName, base64String);
      PersistenceManager.Save();
    }

    private MemoryStream GetConfig(string path)
    {
      TextAsset textAsset = Resources.Load<TextAsset>(path);
      return !(textAsset != null) ? null : new MemoryStream(textAsset.bytes);
    }
  }
}
