/*
 * Fixed colors shared by views: a bright green and a grey named for auto on and off, and a dark
 * blue and a dark grey outline.
 */
using UnityEngine;

namespace MTD.Views
{
    public static class GameColor
    {
        public static readonly Color AutoOn = new Color32(92, 255, 42, 255);
        public static readonly Color AutoOff = new Color32(160, 160, 160, 255);
        public static readonly Color BlueOutline = new Color32(20, 70, 140, 255);
        public static readonly Color GreyOutline = new Color32(80, 80, 80, 255);
    }
}
