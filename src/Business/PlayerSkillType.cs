namespace MTD.Business
{
    /// <summary>
    /// Player skill ids named by the game rules. FireCount to SinTime are the master challenge
    /// skills, ids 23 to 29 in the data.
    /// </summary>
    public enum PlayerSkillType
    {
        CoinSleep = 3,
        FireCount = 23,
        CoinWave = 26,
        WaveEvoGem = 28,
        SinTime = 29,
    }
}
