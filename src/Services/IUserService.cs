namespace MTD.Services
{
    public interface IUserService
    {
    }
}
