namespace MTD
{
    public static class CommonUIFunction
    {
        /// <summary>
        /// Sort key of a rarity, from Common (0) up to Ultra (4); an unknown rarity sorts first.
        /// </summary>
        public static int SortByRarity(string rarity)
        {
            switch (rarity)
            {
                case "Rare": return 1;
                case "Epic": return 2;
                case "Legendary": return 3;
                case "Ultra": return 4;
                default: return 0;
            }
        }
    }
}
