using MTD.Business;

namespace MTD.Services
{
    public partial interface IUserService
    {
        GachaInfo SummonEventTower(UserEvent userEvent);
    }
}
