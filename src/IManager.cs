/// <summary>
/// 管理器标记接口
/// </summary>
public interface IManager
{
}
