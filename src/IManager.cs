/// <summary>
/// A manager that AppFacade keeps on the main object.
/// </summary>
public interface IManager
{
    void Initialize();
}
