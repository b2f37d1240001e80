namespace MTD.Services
{
    public partial interface IUserService
    {
        void FinishTutorial(string tutorialName);
    }
}
