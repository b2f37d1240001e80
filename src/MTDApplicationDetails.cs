using Melsatra;

namespace MTD
{
    /// <summary>
    /// The game's build settings. The start sets them; EnableCheat marks a cheat build.
    /// </summary>
    public class MTDApplicationDetails : ApplicationDetails
    {
        public static new MTDApplicationDetails CurrentDetails
        {
            get { return ApplicationDetails.CurrentDetails as MTDApplicationDetails; }
        }

        public string DefaultAdZoneKey { get; set; }

        public bool EnableCheat { get; set; }
    }
}
