/*
 * Gathers the two levels of one map for the picker; a group is built from an id and a map type,
 * then AssignMapId fills HardMapId or NormalMapId.
 */
namespace MTD.Business
{
    /// <summary>
    /// A normal and a hard map shown together in the map picker.
    /// </summary>
    public class MapGroup
    {
        public MapGroup(int mapGroupId, string mapType)
        {
            MapGroupId = mapGroupId;
            MapType = mapType;
        }

        public int MapGroupId { get; private set; }

        public string MapType { get; private set; }

        public int NormalMapId { get; private set; }

        public int HardMapId { get; private set; }

        /// <summary>
        /// Only an exact, case-sensitive "Hard" goes to HardMapId, and any other level, null
        /// included, goes to NormalMapId; a later id overwrites an earlier one, and an unassigned
        /// id stays 0.
        /// </summary>
        public void AssignMapId(int mapId, string mapLevel)
        {
            if (mapLevel == "Hard")
            {
                HardMapId = mapId;
            }
            else
            {
                NormalMapId = mapId;
            }
        }
    }
}
