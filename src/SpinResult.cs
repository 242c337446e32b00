/*
 * Holds what the client shows for one spin. SlotColumn carries the symbols of one reel, and
 * SpinResult keeps the columns, the win totals and the detailed win records sorted into special
 * lines and ordinary lines. InitializeLines must run before InitializeFreezeLine, since clearing
 * the lines also resets FreezeLine.
 */
using GameLogic;
using System;
using System.Collections.Generic;
using UnityEngine;

public struct SlotColumn
{
  public SlotColumn(int rowLength) => this.Rows = new int[rowLength];

  public int[] Rows;

  /// <summary>
  /// True when any cell holds symbol id 0; it needs Rows allocated by the constructor, since
  /// iterating a null array throws.
  /// </summary>
  public bool ContainsScatter
  {
    get
    {
      foreach (int row in this.Rows)
      {
        if (row == 0)
          return true;
      }
      return false;
    }
  }
}

public class SpinResult
{
  /// <summary>
  /// Set by CompleteSpecialAction and reset by ClearSpecialActions; nothing else here changes it.
  /// </summary>
  private bool is_complete_special_actions;

  public SpinResult() => this.AllSimpleLines = new List<GameWinRecord>();

  public bool ContinuousSpin { get; set; }

  public GameWinRecord AdvertiseLine { get; set; }

  public List<GameWinRecord> AllSimpleLines { get; private set; }

  public GameWinRecord BonusGameLine { get; private set; }

  public int ColumnNumberWithSecondScatter;

  public SlotColumn[] Columns;

  public GameWinRecord DiamondsLine { get; private set; }

  public GameWinRecord ExperienceForSpinLine { get; private set; }

  public GameWinRecord FreespinLine { get; private set; }

  public GameWinRecord FreezeLine { get; private set; }

  public bool NeedToPlayDramaticAnimation;

  public List<GameTotalWinRecord> TotalWin;

  public void ClearSpecialActions() => this.is_complete_special_actions = false;

  public void CompleteSpecialAction() => this.is_complete_special_actions = true;

  public void InitializeLines(IEnumerable<GameWinRecord> records)
  {
    this.ClearLines();
    this.FillLines(records);
  }

  /// <summary>
  /// Leaves FreezeLine untouched when the manager reports no frozen cells; otherwise it builds one
  /// record whose cells are all marked as winning.
  /// </summary>
  public void InitializeFreezeLine(GameManager manager)
  {
    List<GameCellRecordSym> freezeList = manager.getFreezeList();
    if (freezeList.Count <= 0)
      return;
    this.FreezeLine = new GameWinRecord()
    {
      cells = new GameWinCellRecord[freezeList.Count]
    };
    for (int index = 0; index < freezeList.Count; ++index)
    {
      GameCellRecordSym gameCellRecordSym = freezeList[index];
      this.FreezeLine.cells[index] = new GameWinCellRecord()
      {
        col = gameCellRecordSym.col,
        row = gameCellRecordSym.row,
        win = true
      };
    }
  }

  public GameLogicList CurrentGameLogic { get; set; }

  public bool IsCompleteSpecialAction() => this.is_complete_special_actions;

  /// <summary>
  /// Returns true at the first total whose class counts as a win. Neutral classes are skipped and
  /// an unlisted class throws; with no winning total, a frozen line still counts. TotalWin must be
  /// set first.
  /// </summary>
  public bool IsWin()
  {
    foreach (GameTotalWinRecord gameTotalWinRecord in this.TotalWin)
    {
      switch (gameTotalWinRecord.classWin)
      {
        case GameClassWin.cwNone:
        case GameClassWin.cwNoWin:
        case GameClassWin.cwNoFreespin:
        case GameClassWin.cwExpDiamond:
        case GameClassWin.cwExpSpin:
          continue;
        case GameClassWin.cwSmall:
        case GameClassWin.cwMedium:
        case GameClassWin.cw5OfKind:
        case GameClassWin.cwBig:
        case GameClassWin.cwExtraBig:
        case GameClassWin.cwUltraBig:
        case GameClassWin.cwFreeSpin:
        case GameClassWin.cwAdvertise:
        case GameClassWin.cwBonus:
          return true;
        default:
          throw new ArgumentOutOfRangeException();
      }
    }
    if (this.FreezeLine != null)
      return true;
    return false;
  }

  protected void ClearLines()
  {
    this.BonusGameLine = null;
    this.DiamondsLine = null;
    this.ExperienceForSpinLine = null;
    this.FreespinLine = null;
    this.AdvertiseLine = null;
    this.FreezeLine = null;
    this.AllSimpleLines.Clear();
  }

  /// <summary>
  /// Routes each record by type, and a later record of a special type replaces an earlier one, so
  /// only the last is kept. Experience records with cells become DiamondsLine and those without
  /// become ExperienceForSpinLine; every other type goes to AllSimpleLines.
  /// </summary>
  protected void FillLines(IEnumerable<GameWinRecord> records)
  {
    foreach (GameWinRecord record in records)
    {
      switch (record.type)
      {
        case GameTypeWin.wtExperience:
          if (record.cells.Length > 0)
          {
            this.DiamondsLine = record;
            continue;
          }
          this.ExperienceForSpinLine = record;
          continue;
        case GameTypeWin.wtBonusGame:
          this.BonusGameLine = record;
          continue;
        case GameTypeWin.wtFreespin:
          this.FreespinLine = record;
          continue;
        case GameTypeWin.wtAdvertise:
          this.AdvertiseLine = record;
          continue;
        default:
          this.AllSimpleLines.Add(record);
          continue;
      }
    }
  }
}
