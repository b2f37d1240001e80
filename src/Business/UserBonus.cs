/*
 * One saved row per BonusType; setting Amount or RemainWave raises PropertyChanged even when the
 * value is unchanged, but setting BonusType does not.
 */
using SQLite;

namespace MTD.Business
{
    public class UserBonus : BaseEntity
    {
        private float _amount;
        private int _remainWave;

        [PrimaryKey]
        public string BonusType { get; set; }

        public float Amount { get => _amount; set => Set(ref _amount, value); }

        public int RemainWave { get => _remainWave; set => Set(ref _remainWave, value); }
    }
}
