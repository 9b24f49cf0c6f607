/// <summary>
/// Static totals for a run: score, square counts and defeats. GameStarted zeroes all of them except
/// OneWaveSquareNum, which is reset separately. DefeatNumber changes only through
/// CountUpDefeatNumber, which returns the new count, for example 1 on the first call after
/// GameStarted.
/// </summary>
public static class PlayInfo
{
    public static int DefeatNumber { get; private set; }

    public static int TotalScore { get; set; }
    public static int TotalSquareNum { get; set; }
    public static int TempSquareNum { get; set; }
    public static int OneWaveSquareNum { get; set; }

    public static void GameStarted()
    {
        TotalScore = 0;
        TotalSquareNum = 0;
        TempSquareNum = 0;
        DefeatNumber = 0;
    }

    public static void GameEnded(int playerScore)
    {
        TotalScore = playerScore;
    }

    public static int CountUpDefeatNumber()
    {
        DefeatNumber++;
        return DefeatNumber;
    }

    public static void ResetTempSquareNum()
    {
        TempSquareNum = 0;
    }

    public static void ResetOneWaveSquareNum()
    {
        OneWaveSquareNum = 0;
    }
}
