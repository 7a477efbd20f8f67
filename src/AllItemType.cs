/// <summary>
/// Item kinds; None, with value 0, is the only one declared.
/// </summary>
public enum AllItemType
{
    None,
}
