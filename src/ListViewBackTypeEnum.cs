/// <summary>
/// Tells a grid callback whether its item was newly made or reused.
/// </summary>
public enum ListViewBackTypeEnum
{
    create,
    update
}
