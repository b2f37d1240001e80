/*
 * Progress of one tutorial, keyed by its name. ActionType changes pass through BaseEntity's Set,
 * and Tutorial is not stored.
 */
using SQLite;

namespace MTD.Business
{
    public class UserTutorial : BaseEntity
    {
        private string _actionType;

        [PrimaryKey]
        public string TutorialName { get; set; }

        /// <summary>None, Started or Finished.</summary>
        public string ActionType { get => _actionType; set => Set(ref _actionType, value); }

        [Ignore]
        public Tutorial Tutorial { get; set; }
    }
}
