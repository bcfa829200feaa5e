namespace AlsaVik
{
    /// <summary>
    /// The framework's name for the game's actor kinds: the same values as the global CharType.
    /// </summary>
    public static class CharType
    {
        public const global::CharType OFFENCE = global::CharType.OFFENCE;
        public const global::CharType BOSS0 = global::CharType.BOSS0;
        public const global::CharType BOSS1 = global::CharType.BOSS1;
    }
}
