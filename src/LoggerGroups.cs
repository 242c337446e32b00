/*
 * Logger group names are kept as string constants, so every call site uses one spelling per group.
 * Each value equals its member name, case included. GameLogic, position and Roller break the
 * uppercase pattern, so an exact string comparison must use them as written.
 */
using UnityEngine;

/// <summary>
/// This class holds identifiers for logger groups to colorize and group logging.
/// It's forbidden to create new loggers groups without updating this class.
/// </summary>
public static class LoggerGroups
{
    // all loggers groups
    public const string ADVERTIZER = "ADVERTIZER";
    /// <summary>
    /// These are const fields, so their values are copied into calling assemblies at compile time,
    /// and changing one means rebuilding those assemblies.
    /// </summary>
    public const string ASSET_BUNDLES = "ASSET_BUNDLES";
    public const string AUDIO = "AUDIO";
    public const string BILLING = "BILLING";
    public const string FEE = "FEE";
    public const string GameLogic = "GameLogic";
    public const string HYBRID = "HYBRID";
    public const string LOADER = "LOADER";
    public const string MINIGAMES = "MINIGAMES";
    public const string PLAY_MAKER = "PLAY_MAKER";
    public const string position = "position";
    public const string Roller = "Roller";
    public const string SCENES = "SCENES";
    public const string TEST = "TEST";
    public const string UI = "UI";
    public const string UNGROUPED = "UNGROUPED";
}
