/*
 * Describes one debuff as a type string, an amount and a duration; DebuffType lists the type
 * strings.
 */
using UnityEngine;

namespace MTD.Services
{
    public class Debuff
    {
        public string DebuffType;
        public float Amount;
        public float Duration;
    }

    public class DebuffType
    {
        public const string Stun = "Stun";
        public const string Freeze = "Freeze";
        public const string Speed = "Speed";
        public const string Defence = "Defence";
    }
}
