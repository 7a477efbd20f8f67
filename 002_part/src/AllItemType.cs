public enum AllItemType
{
    None,
}
