public enum DataTypeAction
{
    OVERWRITE,
    DELETE
}
