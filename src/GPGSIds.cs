/// <summary>
/// Holds constant identifier strings for ten achievements and one leaderboard in one static class,
/// so callers can refer to them by name. The shown code does not read these constants: NumberSmash
/// reports progress through GameValues.achievement_smashed instead. Renaming a constant would break
/// any caller that uses it.
/// </summary>
public static class GPGSIds
{
    public const string achievement_the_serial_flyer = "ACHIEVEMENT_ID_SERIAL_FLYER";
    public const string achievement_smashed = "ACHIEVEMENT_ID_SMASHED";
    public const string leaderboard_levels_completed = "LEADERBOARD_ID_LEVELS_COMPLETED";
    public const string achievement_the_tourist = "ACHIEVEMENT_ID_TOURIST";
    public const string achievement_the_frequent_flyer = "ACHIEVEMENT_ID_FREQUENT_FLYER";
    public const string achievement_the_silent_killer = "ACHIEVEMENT_ID_SILENT_KILLER";
    public const string achievement_penny_pincher = "ACHIEVEMENT_ID_PENNY_PINCHER";
    public const string achievement_the_traveller = "ACHIEVEMENT_ID_TRAVELLER";
    public const string achievement_the_greatest_thief = "ACHIEVEMENT_ID_GREATEST_THIEF";
    public const string achievement_hacked = "ACHIEVEMENT_ID_HACKED";
    public const string achievement_globetrotter = "ACHIEVEMENT_ID_GLOBETROTTER";
}
