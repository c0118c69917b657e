public enum SkinType
{
    Color
}
